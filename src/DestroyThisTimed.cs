using UnityEngine;

public class DestroyThisTimed : MonoBehaviour {

    /// <summary>
    /// Seconds after Start before the object is removed.
    /// </summary>
    public float destroyTime = 5.0f;
    
	// Use this for initialization
	void Start () {
        // Removes the whole GameObject, children included.
        Destroy(gameObject, destroyTime);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
