using UnityEngine;

/// <summary>
/// Trigger sensor placed around a traffic car. It reports whether another traffic car is inside and
/// the speed to follow it at.
/// </summary>
public class CheckCollider : MonoBehaviour {

    public bool isCollider;
    public GameObject colliderObject;
    public float colliderSpeed;
    private int colliderCount;
    // Use this for initialization
    void Start () {		
	}

    void OnTriggerEnter(Collider collider) {        
        if (collider.CompareTag ("Enemy")) {
            colliderObject = collider.gameObject;
            // Stored at entry only. It follows 5 below the other car's speed at that moment.
            colliderSpeed = collider.GetComponent<CarEnemyControl> ().speed-5;
            colliderCount++;
            isCollider = true;
        }
    }

    void OnTriggerExit(Collider collider) {
        if (collider.CompareTag ("Enemy")) {
            // Clears the flag once the last car inside the trigger has left.
            colliderCount--;
            isCollider = colliderCount > 0;
        }
    }
}
