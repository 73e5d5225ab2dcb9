/*
 * Keeps a camera a set distance behind a target in one of two views: camIndex 1 holds x at 0 with
 * a higher, steeper view, and camIndex 2 tracks the target's x lower and flatter.
 * ChangeCamPosition starts a blended switch between them that Update completes. Update also reads
 * the target's CarControl flags to pull the camera back during speed-up and ease it in afterwards.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {

	public GameObject target;
	public float distance = 4.0f;
	public bool isFollow = true;

	public bool xFollow;

	private float posY1 = 5;
	private float rotX1 = 38;

	private float posY2 = 3.2f;
	private float rotX2 = 32;

	public int camIndex = 2;

	public UIButton changeCamBtn;

	bool speedUpFlag = true;
	private float currentDistance;
	private CarControl carControl;

	private bool isChangeCam;

	void Start () {
		xFollow = true;
		// camIndex comes from "000000x110"; only the value 1 places the camera here, and any other
		// value keeps the scene placement and tracks x.
		camIndex = PlayerPrefsEncryption.GetInt ("000000x110", Define.DEFAULT_CAMERA_TYPE);
		if (camIndex == 1) {
			xFollow = false;
			transform.position = new Vector3 (0, posY1, target.transform.position.z - distance);
			transform.rotation = Quaternion.Euler (rotX1, 0, 0);
		} 

		isChangeCam = false;
		changeCamBtn.enabled = true;

		// Screens taller than 3:2 are pulled back: 1024x768 gives 0.75 - 0.6667 = 0.0833, which
		// scales position and distance by about 1.083, so a distance of 4 becomes about 4.33.
		if ((float)Screen.height / Screen.width > 0.6666667f) {
			float posRate = (float)Screen.height / Screen.width - 0.6666667f;

			transform.localPosition = new Vector3 (transform.localPosition.x * (1 + posRate), transform.localPosition.y * (1 + posRate), transform.localPosition.z * (1 + posRate));
			distance = distance * (1 + posRate);
		}

		carControl = target.GetComponent<CarControl> ();

		// currentDistance is the resting distance that the speed-up effect returns to.
		currentDistance = distance;

		if (xFollow) {
			transform.position = new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z - distance);
		} else {
			transform.position = new Vector3 (transform.position.x, transform.position.y, target.transform.position.z - distance);
		}

	}

	/// <summary>
	/// Disables the button component until Update finishes the switch and re-enables it.
	/// </summary>
	public void ChangeCamPosition() {
		isChangeCam = true;
		changeCamBtn.enabled = false;
	}

	private bool isBackToCurrent;
	private float startSpeedUpTime;


	void Update () {
		if (isFollow) {
			if (isChangeCam) {
				// Switching from 1 to 2 lerps x toward the target, height to posY2 and pitch to
				// rotX2 by 5 × deltaTime per frame, and ends once the absolute x values differ by
				// at most 0.05.
				if (camIndex == 1) {
					transform.position = new Vector3 (Mathf.Lerp (transform.position.x, target.transform.position.x, 5 * Time.deltaTime), 
						Mathf.Lerp (transform.position.y, posY2, 5 * Time.deltaTime), target.transform.position.z - distance);
					transform.rotation = Quaternion.Euler (Mathf.Lerp (transform.rotation.eulerAngles.x, rotX2, 5 * Time.deltaTime), 0, 0);

					if (Mathf.Abs (Mathf.Abs (transform.position.x) - Mathf.Abs (target.transform.position.x)) <= 0.05f) {
						xFollow = true;
						camIndex = 2;
						isChangeCam = false;
						changeCamBtn.enabled = true;
					}
				} else {
					// Switching from 2 to 1 lerps x to 0, height to posY1 and pitch to rotX1, and
					// ends once x is within 0.05 of 0.
					transform.position = new Vector3 (Mathf.Lerp (transform.position.x, 0, 5 * Time.deltaTime), 
						Mathf.Lerp (transform.position.y, posY1, 5 * Time.deltaTime), target.transform.position.z - distance);
					transform.rotation = Quaternion.Euler (Mathf.Lerp (transform.rotation.eulerAngles.x, rotX1, 5 * Time.deltaTime), 0, 0);

					if (Mathf.Abs (transform.position.x) <= 0.05f) {
						xFollow = false;
						camIndex = 1;
						isChangeCam = false;
						changeCamBtn.enabled = true;
					}
				}
			} else {
				if (xFollow) {
					transform.position = new Vector3 (Mathf.Lerp (transform.position.x, target.transform.position.x, 5 * Time.deltaTime), 
						transform.position.y, target.transform.position.z - distance);
				} else {
					// A camera already exactly at x 0 is set directly; otherwise x keeps easing
					// toward 0.
					if (transform.position.x == 0) {
						transform.position = new Vector3 (0, transform.position.y, target.transform.position.z - distance);
					} else {
						transform.position = new Vector3 (Mathf.Lerp (transform.position.x, 0, 5 * Time.deltaTime), 
							transform.position.y, target.transform.position.z - distance);
					}
				}
			}

		}

		// A cross-car speed-up re-arms the effect even after SpeedUp has switched it off.
		if (carControl.isCrossCarSpeedUp) {
			speedUpFlag = true;
		}

		if (carControl.isGasPress || carControl.isUserNitro || carControl.isCrossCarSpeedUp) {
			SpeedUp ();
		} else {
			// With no input, distance shrinks by 0.01 at most once per frame and every 0.03 s, so
			// going from 4.6 back to 4 takes 60 steps, about 1.8 s or longer at low frame rates.
			isBackToCurrent = false;
			speedUpFlag = true;
			if (distance > currentDistance) {
				if (Time.time - startSpeedUpTime >= 0.03f) {
					startSpeedUpTime = Time.time;
					distance -= 0.01f;
				} 
			} else {
				distance = currentDistance;
			}
		}

	}

	/// <summary>
	/// Every 0.02 s, distance grows by 0.015 until it reaches currentDistance + 0.6, drops 0.02
	/// once, then shrinks by 0.004 per step back to rest. At rest speedUpFlag turns off, so each
	/// input gives one pull-back, and Update re-arms it when input stops.
	/// </summary>
	public void SpeedUp () {
		if (!speedUpFlag)
			return;

		if (Time.time - startSpeedUpTime >= 0.02f) {
			startSpeedUpTime = Time.time;
			if (distance < currentDistance + 0.6f) {
				if (!isBackToCurrent) {
					distance += 0.015f;
				} else {
					distance -= 0.004f;
					if (distance <= currentDistance) {
						distance = currentDistance;
						isBackToCurrent = false;
						speedUpFlag = false;
					}
				}
			} else {
				distance -= 0.02f;
				isBackToCurrent = true;
			}
		}
	}
}
