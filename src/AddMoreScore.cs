/*
 * Drifts this object upward at speed units per second, keeps it at the player's z depth and turned
 * to the main camera's rotation, then destroys it once timeToDestroy seconds pass.
 */
using UnityEngine;

public class AddMoreScore : MonoBehaviour {
	private GameObject player;
	private float timeStart;

    public float speed = 10f;
    public float timeToDestroy = 1f;

	// Use this for initialization
	void Start () {
		// The object is found by name once, and Update reads it every frame.
		player = GameObject.Find ("Player");
		timeStart = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y + (speed * Time.deltaTime), player.transform.position.z);
        transform.rotation = Camera.main.transform.rotation;
	
		if ((Time.time - timeStart) >= timeToDestroy) {
			Destroy (gameObject);
		}
	}
}
