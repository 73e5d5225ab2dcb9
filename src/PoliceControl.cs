/*
 * Drives a police car that chases the player along the road's z axis. Each Update refreshes the
 * minimap marker and HP bar, steers toward the player's lane or away from obstacles, sets forward
 * speed relative to the player's, and ends the game if the car stays ahead of the player for five
 * seconds. Hitting enemy cars costs it 25 HP; at zero HP it counts as escaped and rewards the
 * player, and 30 seconds later WaitToReturn respawns it 100 units behind, raising its level in
 * game mode 4. Bool flags paired with MEC coroutines act as timers that gate turning, speed
 * changes and collision handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class PoliceControl : MonoBehaviour {
	public bool isRun;
	public GameObject player;
	public float speed;
	public float speedTurn;
	public bool attackActive;
	[SerializeField] private CheckCollider frontCollider;
	[SerializeField] private CheckCollider leftCollider;
	[SerializeField] private CheckCollider rightCollider;
	[SerializeField] private GameObject sparkPrefab;	
	[SerializeField] private UISlider hpSlider;
	[SerializeField] private UILabel warning;
	[SerializeField] private GameManager gameManager;
	[SerializeField] private GameObject lvTitle;
	private TweenAlpha lvAlpha;
	private UILabel lvLabel;

	private CarControl playerControl;

	//MAP
	[SerializeField] private Transform playerMap;
	[SerializeField] private Transform policeMap;
	/// <summary>
	/// Minimap y gap between the player and police markers at Start; it is the marker offset used
	/// when the real gap equals initDistance.
	/// </summary>
	private float mapStartDistance;

	public int hp = 100;
	public int maxHp = 100;

	/// <summary>
	/// Real z distance at or below which the police marker is shown; the map scales this distance
	/// to mapStartDistance.
	/// </summary>
	public float initDistance = 100f;

	private bool isWaitTurn;
	/// <summary>
	/// Starts true so the first running frame picks a lane target immediately.
	/// </summary>
	private bool isTurnDone = true;

	private bool isWaitChangeSpeed;
	private bool isWaitCollision;
	private float targetPosX;
	/// <summary>
	/// Scales world x to minimap x; e.g. a car at x = 3.12 maps to about 6.4.
	/// </summary>
	private float mapXFactor = 2.05f;
	public int damage = 15;
	private float nextSpeed;
	private BoxCollider collider;
	private float waitTime;
	private Vector3 collisionPos = Vector3.zero;
	private Vector3 newPosAFCollision = Vector3.zero;

	private bool isPassPlayer;
	private bool isWaitPlayer;

	public int lv = 1;
	public float bonusFlag = 1f;
	public string nextBonusText = "X1 Bonus";

	/// <summary>
	/// Read from prefs in Start; in mode 4 an escape ends the run and each return raises the level.
	/// </summary>
	private int gameMode = 1;
	
	private SoundManager soundManager;

	[SerializeField] private GameObject escapedEffect;

	/// <summary>
	/// Signed sideways push after a hit: +4 when the police is right of the other car and -4 when
	/// left, so it slides further to its own side.
	/// </summary>
	private float addForceCollision;
	private bool isMoveAFCollision;

	void Start () {
		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

		gameMode = PlayerPrefsEncryption.GetInt("000000x50", 1);

		collider = GetComponent<BoxCollider>();
		playerControl = player.GetComponent<CarControl>();	

		mapStartDistance = playerMap.localPosition.y - policeMap.localPosition.y;
		lvAlpha = lvTitle.GetComponent<TweenAlpha>();
		lvLabel = lvTitle.GetComponent<UILabel>();

		SetLevel(lv);
	}
	
	/// <summary>
	/// Values outside 1 to 5 leave every stat unchanged. bonusFlag is the current multiplier and
	/// nextBonusText names the next level's; e.g. level 2 gives 75 HP, damage 20, bonusFlag 1.5 and
	/// "X2 Bonus".
	/// </summary>
	void SetLevel (int lv) {
		switch(lv) {
			case 1:
				hp = 50;
				maxHp = 50;
				damage = 15;
				bonusFlag = 1f;
				nextBonusText = "X1.5 Bonus";
				break;
			case 2:
				hp = 75;
				maxHp = 75;
				damage = 20;
				bonusFlag = 1.5f;
				nextBonusText = "X2 Bonus";
				break;
       		case 3:
				hp = 100;
				maxHp = 100;
				damage = 25;
				bonusFlag = 2f;
				nextBonusText = "X2.5 Bonus";
				break;
			case 4:
				hp = 125;
				maxHp = 125;
				damage = 30;
				bonusFlag = 2.5f;
				nextBonusText = "X3 Bonus";
				break;
			case 5:
				hp = 125;
				maxHp = 125;
				damage = 35;
				bonusFlag = 3f;
				nextBonusText = "The last challenge!";
				break;
		}
	}
	
	/// <summary>
	/// Waits 2 seconds, shows "LEVEL n" and plays the fade, then HideLevelTitle reverses the fade 2
	/// seconds later.
	/// </summary>
	public IEnumerator<float> ShowLevelTitle (float time, int newlv) {
		yield return Timing.WaitForSeconds(2f);	
		lvLabel.text = "LEVEL " + newlv.ToString();
		lvTitle.SetActive(true);
		lvAlpha.Play();
		Timing.RunCoroutine(HideLevelTitle());
	}
	
	IEnumerator<float> HideLevelTitle () {
		yield return Timing.WaitForSeconds(2f);		
		lvAlpha.PlayReverse();
	}
	
	// Update is called once per frame
	void Update () {
		if (gameManager.gameState == GameState.GAMEOVER) {
			return;
		}
		UpdateMap();
		ShowUI();
        // hp == 0 matches because the escape branch in OnCollisionEnter clamps hp to 0;
        // isWaitPlayer keeps it to one WaitToReturn per escape or player death.
        if (playerControl.isDead || hp == 0)
        {
            isRun = false;
			if (!isWaitPlayer) {
				isWaitPlayer = true;
				Timing.RunCoroutine(WaitToReturn());
			}
        }
		if (isRun) {
			// A new lane target, the player's current x, is taken only when the previous turn has
			// finished and the 4 to 8 second WaitTurn cooldown has expired.
			if (isTurnDone) {
				if (!isWaitTurn) {
					isTurnDone = false;
					targetPosX = player.transform.position.x;
					isWaitTurn = true;
					Timing.RunCoroutine(WaitTurn());					
				}
			}
			
			// Blocked ahead: the target jumps to the opposite outer lane, e.g. from x = 1.1 it
			// heads to -3.12, and exactly at 0 the side is random. This replaces any turn already
			// in progress.
			if (frontCollider.isCollider) {
				frontCollider.isCollider = false;
				isTurnDone = false;
				if (transform.position.x > 0) {
					targetPosX = -3.12f;
				} else if (transform.position.x < 0) {
					targetPosX = 3.12f;
				} else {
					int random = Random.Range(0, 2);
					if (random == 0) {
						targetPosX = -3.12f;
					} else {
						targetPosX = 3.12f;
					}
				}
			}
			Turn();
			// Velocity is zeroed and rotation reset every frame so physics impacts never push or
			// spin the car; all motion comes from Translate.
			if (GetComponent<Rigidbody>().isKinematic == false) {
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
			transform.rotation = Quaternion.Euler(Vector3.zero);
			Move();
			// Being 3 units ahead of the player starts the catch countdown, with waitTime stamped
			// only on the first such frame. The text steps from Warning 5 to Warning 1 a second
			// apart and the game ends at 5 seconds; e.g. 2.4 seconds ahead shows Warning 3.
			if (player.transform.position.z + 3 <= transform.position.z) {
				if (!isPassPlayer) {
					waitTime = Time.time;
				}
				warning.gameObject.SetActive(true);
				isPassPlayer = true;				
				if (Time.time - waitTime >= 5) {
					playerControl.SetGameOver(0f, true, true);
				} else if (Time.time - waitTime >= 4) {
					warning.text = "Warning 1";
				} else if (Time.time - waitTime >= 3) {
					warning.text = "Warning 2";
				} else if (Time.time - waitTime >= 2) {
					warning.text = "Warning 3";
				} else if (Time.time - waitTime >= 1) {
					warning.text = "Warning 4";
				} else if (Time.time - waitTime >= 0) {
					warning.text = "Warning 5";
				}
			} else {
				// Dropping back resets the countdown, so the next pass starts again from Warning
				// 5.
				waitTime = 99999f;
				warning.gameObject.SetActive(false);
				isPassPlayer = false;
			}
			
			// Falling 150 units behind snaps it to 140 behind, so it cannot drift out of the
			// chase.
			if (player.transform.position.z - 150 >= transform.position.z) {
				transform.position = new Vector3(transform.position.x, transform.position.y, player.transform.position.z - 140f);
			}
			
			if (isMoveAFCollision) {
				CollisionMove();
			}

		} else {
			collider.enabled = false;
		}
		// Clamps x to the road width, slightly beyond the ±3.12 lanes, and pins y to 0 whether or
		// not the car is running.
		transform.position = new Vector3(Mathf.Clamp(transform.position.x, -3.2f, 3.2f), 0f, transform.position.z);
	}
	
	void UpdateMap () {
		if (gameManager.gameState != GameState.PLAY) {
			return;
		}
		// Positive while the police is behind. The marker sits below the player marker by
		// mapStartDistance scaled by mapDistance / initDistance, so half of initDistance puts it
		// halfway; at zero or below it overlaps or rises above the player marker.
		float mapDistance = player.transform.position.z - transform.position.z;
		if (mapDistance <= initDistance) {
			policeMap.gameObject.SetActive(true);
			Vector3 newPlayerPos = playerMap.localPosition;
			newPlayerPos.x = player.transform.position.x * mapXFactor;
			playerMap.localPosition = newPlayerPos;
			Vector3 newMapPos = policeMap.localPosition;
			newMapPos.x = transform.position.x * mapXFactor;
			newMapPos.y = playerMap.localPosition.y - (mapDistance * mapStartDistance / initDistance);
			policeMap.localPosition = newMapPos;
		} else {
			policeMap.gameObject.SetActive(false);
		}
	}
	
	void OnCollisionEnter(Collision other) {		
			
		if (other.transform.CompareTag("Enemy") || other.transform.CompareTag("Player")) {			
			Vector3 carEnemyNewRotation		= Vector3.zero;
			if (transform.position.x > other.transform.position.x) {
				// The tilt given to the hit car grows with how far speed exceeds the player's
				// minSpeed, relative to maxSpeed, and is 0 degrees when speed equals minSpeed; its
				// sign depends on which side the police is on.
				carEnemyNewRotation = new Vector3(0, -45f * (speed - playerControl.minSpeed) / playerControl.maxSpeed, 0);
				addForceCollision = 4f;
			} else if (transform.position.x < other.transform.position.x) {
				carEnemyNewRotation = new Vector3(0, 45f * (speed - playerControl.minSpeed) / playerControl.maxSpeed, 0);
				addForceCollision = -4f;
			} else {
				int random = Random.Range(0, 2);
				if (random == 0) {
					carEnemyNewRotation = new Vector3(0, -45f * (speed - playerControl.minSpeed) / playerControl.maxSpeed, 0);
					addForceCollision = 4f;
				} else {
					carEnemyNewRotation = new Vector3(0, 45f * (speed - playerControl.minSpeed) / playerControl.maxSpeed, 0);
					addForceCollision = -4f;
				}
			}
			
			if (other.transform.CompareTag("Enemy")) {
				if (isRun && !isWaitCollision) {					
					soundManager.CollisionSoundPlay();
				}
				// isWaitCollision blocks further HP loss and sound for 1.5 seconds, so repeated
				// contacts within that window cost 25 HP only once.
				if (!isWaitCollision) {
					hp -= 25;
				}
				isWaitCollision = true;
				ContactPoint contact = other.contacts[0];
				Instantiate(sparkPrefab, contact.point, Quaternion.identity);	
				Instantiate(sparkPrefab, contact.point, Quaternion.Euler(180, 0, 0));
				
				// Setting isTurnDone cancels the current lane change, so the car stops steering
				// after the impact.
				isTurnDone = true;
				Timing.RunCoroutine(WaitWhenCollision());	
				other.gameObject.GetComponent<CarEnemyControl>().isStop = true;
				Timing.RunCoroutine(other.gameObject.GetComponent<CarEnemyControl>().WaitToStop());
				iTween.RotateTo(other.gameObject, 
					new Hashtable() {{"rotation", carEnemyNewRotation}, {"easetype", iTween.EaseType.linear}, {"speed", speed * 150 * Time.deltaTime}});
				
				// An escape counts only while running, so a car already at 0 HP gives no second
				// reward. Turning escapedEffect off and then on re-triggers its activation even if
				// it is already active.
				if (hp <= 0 && isRun) {
					playerControl.score += 200;
					playerControl.escapeNum += 1;
					playerControl.SetCrossCarSpeedUp(5f);
					hp = 0;
					isRun = false;
					warning.gameObject.SetActive(false);
					escapedEffect.SetActive(false);
					escapedEffect.SetActive(true);
					if (gameMode == 4) {
						playerControl.SetGameOver(0.5f, false, false);
					}
				}
			} else if (other.transform.CompareTag("Player")) {
				isWaitCollision = true;
				isTurnDone = true;
				Timing.RunCoroutine(WaitWhenCollision());	
			}
			// Both kinds of hit start a slide from the current position toward the
			// addForceCollision offset on x, carried out by CollisionMove from Update.
			collisionPos = transform.position;
			newPosAFCollision = collisionPos;
			isMoveAFCollision = true;
		}
	}
	
	void CollisionMove () {
		// Lerps a Time.deltaTime-sized fraction toward the offset point each frame, so it
		// approaches without fully reaching it. A new one-second coroutine starts on each frame
		// this runs, and the first to finish ends the slide about a second after the hit.
		newPosAFCollision = Vector3.Lerp(newPosAFCollision, new Vector3(collisionPos.x + addForceCollision, collisionPos.y, collisionPos.z), 1 * Time.deltaTime);
		transform.position = newPosAFCollision;
		Timing.RunCoroutine(WaitToMoveAFCollision());
	}
	
	IEnumerator<float> WaitToMoveAFCollision() {
		yield return Timing.WaitForSeconds(1f);
		isMoveAFCollision = false;
	}
	
	void Move () {
		if (!isWaitCollision) {
            if (!isWaitChangeSpeed)
            {
                // Above maxSpeed the method returns before moving, so the police covers no
                // distance while the player exceeds that cap.
                if (playerControl.speed > playerControl.maxSpeed)
                {
                    return;
                }
                // Base target: equal to the player's speed at maxSpeed, 60 when the player is
                // under 50, otherwise 15 faster; e.g. a player at 70 gives 85.
                if (playerControl.speed == playerControl.maxSpeed)
                {
                    nextSpeed = playerControl.speed;
                }
                else if (playerControl.speed < 50f)
                {
                    nextSpeed = 60f;
                }
                else
                {
                    nextSpeed = playerControl.speed + 15f;
                }
            }
                
			// More than 5 units behind, gravity and the collider are off, so it passes through
			// traffic; within 4 units, or ahead, both come back on. Between 4 and 5 units behind,
			// the previous state is kept.
			if (transform.position.z < player.transform.position.z - 5) {
				GetComponent<Rigidbody>().useGravity = false;
				collider.enabled = false;
			} else {
				if (player.transform.position.z - transform.position.z <= 4) {
					GetComponent<Rigidbody>().useGravity = true;
					collider.enabled = true;
				}
			}
			
			// Once ahead, it holds about the player's speed and re-rolls only after the 1 to 3
			// second cooldown. Ten units ahead it drops 1 to 6 below the player; 100 behind it
			// jumps to maxSpeed + 20. Later checks overwrite earlier ones.
			if (player.transform.position.z < transform.position.z) {
				if (!isWaitChangeSpeed) {
					nextSpeed = Random.Range(playerControl.speed, playerControl.speed + 2f);
					isWaitChangeSpeed = true;
					Timing.RunCoroutine(WaitChangeSpeed());
				}
			}
			if (player.transform.position.z + 10f <= transform.position.z) {
				nextSpeed = Random.Range(playerControl.speed - 6f, playerControl.speed - 1f);
			}
			if (player.transform.position.z - 100f >= transform.position.z) {
				nextSpeed = playerControl.maxSpeed + 20f;
			}
		} else {
			// During the collision cooldown it falls back to 15 below the player's speed.
			nextSpeed = playerControl.speed - 15f;
		}
		if (!playerControl.isDead) {
			// Speed eases toward nextSpeed at rate 5 per second. Translate then moves speed/3
			// units per second along the local forward axis, which is world +z because rotation is
			// reset each frame.
			speed = Mathf.Lerp(speed, nextSpeed, 5 * Time.deltaTime);
			transform.Translate(Vector3.forward * (speed/3)  * Time.deltaTime);
		}		
	}
	
	void Turn () {
		// Snaps to targetPosX on reaching or overshooting it, so isTurnDone is set exactly when
		// the lane is reached. A side collider reporting contact blocks movement that way, leaving
		// the turn pending.
		if (!isTurnDone) {
			if (transform.position.x < targetPosX) {
				TurnRight();
				if (transform.position.x >= targetPosX) {
					isTurnDone = true;
					transform.position = new Vector3(targetPosX, transform.position.y, transform.position.z);
				}
			} else if (transform.position.x > targetPosX) {
				TurnLeft();
				if (transform.position.x <= targetPosX) {
					isTurnDone = true;
					transform.position = new Vector3(targetPosX, transform.position.y, transform.position.z);
				}
			}				
		} else {
			
		}
	}
	
	void TurnLeft () {
		if (leftCollider.isCollider) {
			return;
		}
		transform.Translate(Vector3.left * speedTurn * Time.deltaTime);	
	}
	
	void TurnRight () {
		if (rightCollider.isCollider) {
			return;
		}
		transform.Translate(Vector3.right * speedTurn * Time.deltaTime);	
	}
	
	void ShowUI () {
		// Eases the slider toward the hp fraction; e.g. 50 of 75 HP moves it toward about 0.667.
		hpSlider.value = Mathf.Lerp(hpSlider.value, (float)hp/maxHp, 5 * Time.deltaTime);
	}
	
	IEnumerator<float> WaitWhenCollision () {
		yield return Timing.WaitForSeconds(1.5f);
		isWaitCollision = false;
	}
	
	IEnumerator<float> WaitToReturn () {
		yield return Timing.WaitForSeconds(30f);
		// Only mode 4 raises the level, capped at 5; SetLevel then refills HP for the current
		// level in every mode.
		if (gameMode == 4 && lv < 5) {
			lv++;
			Timing.RunCoroutine(ShowLevelTitle(.5f, lv));
		}
		SetLevel(lv);
		
		isRun = true;
		speed = playerControl.speed;				
		// Respawns at x = 1.1, 100 units behind the player, starting at the player's speed.
		transform.position = new Vector3(1.1f, 0, player.transform.position.z - 100);
		isMoveAFCollision = false;
		isWaitPlayer = false;
	}
	
	IEnumerator<float> WaitChangeSpeed () {
		yield return Timing.WaitForSeconds(Random.Range(1f, 3f));
		isWaitChangeSpeed = false;
	}
	
	IEnumerator<float> WaitTurn () {
		yield return Timing.WaitForSeconds(Random.Range(4f, 8f));
		isWaitTurn = false;
	}
	
	/// <summary>
	/// Sets the warning text from the elapsed catch time, then after 5 seconds ends the game with a
	/// caught message if the police is still ahead.
	/// </summary>
	IEnumerator<float> WaitCatchPlayer () {
		if (Time.time - waitTime >= 4) {
			warning.text = "Warning 1";
		} else if (Time.time - waitTime >= 3) {
			warning.text = "Warning 2";
		} else if (Time.time - waitTime >= 2) {
			warning.text = "Warning 3";
		} else if (Time.time - waitTime >= 1) {
			warning.text = "Warning 4";
		} else if (Time.time - waitTime >= 0) {
			warning.text = "Warning 5";
		}
		yield return Timing.WaitForSeconds(5f);
		if (isPassPlayer) {			
			playerControl.SetGameOver(1f, false, true);
			warning.text = "The police catched you";
		}
	}
}
