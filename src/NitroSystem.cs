/*
 * Turns a fixed set of nitro particle effects on or off together by activating or deactivating
 * their GameObjects.
 */
using UnityEngine;

public class NitroSystem : MonoBehaviour {
	[SerializeField] private ParticleSystem[] nitroList;

	void Start () {
		for (int i = 0; i <nitroList.Length; i++) {
			// Replaces each material's shader with the one Shader.Find returns for the same name.
			nitroList[i].GetComponent<Renderer>().material.shader = Shader.Find(nitroList[i].GetComponent<Renderer>().material.shader.name);
		}
	}
	
	public void NitroStart () {
		for (int i = 0; i <nitroList.Length; i++) {
			nitroList[i].gameObject.SetActive(true);
		}
	}
	
	public void NitroStop () {
		for (int i = 0; i <nitroList.Length; i++) {
			nitroList[i].gameObject.SetActive(false);
		}
	}
}
