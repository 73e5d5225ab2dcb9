/*
 * Overwrites this object's world rotation with fixed Euler angles every frame.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour {
	[SerializeField] Vector3 lockRotation = new Vector3(90, -180, 0);
	void Start () {
	
	}
	
	void Update () {
		transform.rotation = Quaternion.Euler(lockRotation);
	}
}
