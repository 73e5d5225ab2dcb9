/*
 * Makes this object trail a target at a fixed distance behind it along z, optionally tracking the
 * target's x plus an offset and copying its rotation.
 */
using UnityEngine;

public class FollowObj : MonoBehaviour {

	[SerializeField] private GameObject target;
	[SerializeField] private Vector2 offSet;
	[SerializeField] private bool xFollow = true;
	[SerializeField] private bool rotFollow = true;

	void Start () {
		// With xFollow off the x offset is added once here, and LateUpdate keeps that x.
		if (xFollow) {
			transform.position = new Vector3 (target.transform.position.x + offSet.x, transform.position.y, target.transform.position.z - offSet.y);
		} else {
			transform.position = new Vector3 (transform.position.x + offSet.x, transform.position.y, target.transform.position.z - offSet.y);
		}
	}

	/// <summary>
	/// LateUpdate runs after Update, so the target's movement for this frame has already been
	/// applied.
	/// </summary>
	void LateUpdate () {
		if (xFollow) {
			transform.position = new Vector3 (target.transform.position.x + offSet.x, transform.position.y, target.transform.position.z - offSet.y);
		} else {
			transform.position = new Vector3 (transform.position.x, transform.position.y, target.transform.position.z - offSet.y);
		}

		if (rotFollow) {
			transform.rotation = target.transform.rotation;
		}
	}
}
