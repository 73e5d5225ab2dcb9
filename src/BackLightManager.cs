/*
 * Turns every object in the serialized backLights array on or off together, through TurnOn and
 * TurnOff.
 */
using UnityEngine;

public class BackLightManager : MonoBehaviour {
	[SerializeField] private GameObject[] backLights;

	// Use this for initialization
	void Start () {

	}

	public void TurnOn()
	{
		foreach (GameObject bl in backLights)
		{
			bl.SetActive (true);
		}
	}

	public void TurnOff()
	{
		foreach (GameObject bl in backLights)
		{
			bl.SetActive (false);
		}
	}
}
