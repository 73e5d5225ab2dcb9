/*
 * Copies this button's press state into CarControl.isBrakePress: true when pressed, false when
 * released.
 */
using UnityEngine;

public class BrakeBtn : MonoBehaviour {
	[SerializeField] private CarControl carContror;

	// Use this for initialization
	void Start () {}

	void OnPress(bool isPressDown)
	{
		if (isPressDown)
        {
			carContror.isBrakePress = true;
		}
		else 
		{
			carContror.isBrakePress = false;
		}
	}
}
