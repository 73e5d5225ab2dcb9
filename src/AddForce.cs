/*
 * On the first contact with an object tagged Player, turns off this object's box collider,
 * switches on gravity and applies a one-time impulse at forcePosition.
 */
using UnityEngine;

public class AddForce : MonoBehaviour {
	[SerializeField] private Vector3 force = Vector3.zero;
	[SerializeField] private Vector3 forcePosition = Vector3.zero;
	private bool isCollision;
	private BoxCollider boxC;

	// Use this for initialization
	void Start () {
		boxC = gameObject.GetComponent<BoxCollider> ();
	}

	void OnCollisionEnter (Collision other) {
		// Setting isCollision here means any later contact does nothing.
		if (other.gameObject.CompareTag ("Player") && !isCollision) {
			boxC.enabled = false;
			isCollision = true;
			GetComponent<Rigidbody>().useGravity = true;
			GetComponent<Rigidbody>().AddForceAtPosition(force, forcePosition, ForceMode.Impulse);
		}
	}
}
