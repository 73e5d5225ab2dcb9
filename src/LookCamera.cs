using UnityEngine;

public class LookCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Camera.main needs a camera tagged MainCamera.
		transform.LookAt(Camera.main.transform);
	}
}
