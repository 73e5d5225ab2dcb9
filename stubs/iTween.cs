// Stand-in for the iTween animation plug-in: RotateTo turns an object to the given angles over
// time (or at a speed in degrees a second), linearly.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear }

	Vector3 from;
	Vector3 to;
	float time;
	float elapsed;

	public static void RotateTo(GameObject target, Vector3 rotation, float time) {
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.rotation.eulerAngles;
		tween.to = rotation;
		tween.time = time;
	}

	public static void RotateTo(GameObject target, Hashtable args) {
		Vector3 rotation = (Vector3)args["rotation"];
		Vector3 d = rotation - target.transform.rotation.eulerAngles;
		float angle = Mathf.Max(Mathf.Abs(d.x), Mathf.Max(Mathf.Abs(d.y), Mathf.Abs(d.z)));
		RotateTo(target, rotation, angle / (float)args["speed"]);
	}

	void Update() {
		elapsed += Time.deltaTime;
		float t = time > 0 ? elapsed / time : 1f;
		transform.rotation = Quaternion.Euler(Vector3.Lerp(from, to, t));
		if (t >= 1f) {
			Destroy(this);
		}
	}
}
