/*
 * Holds two Inspector-editable values, size and number, with no behavior.
 */
using UnityEngine;

public class RoadBase : MonoBehaviour {

	public float size = 70f;
	public int number = 5;

}
