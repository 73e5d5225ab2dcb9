using UnityEngine;
using System.Collections.Generic;
using MovementEffects;

/// <summary>
/// The player's car. Speed moves speed/3 units a second, the unit traffic and police use; gas and
/// brake step it once every power or brake seconds of the selected car.
/// </summary>
public class CarControl : MonoBehaviour {

	public float speed;
	public float minSpeed = 30f;
	public float maxSpeed = 100f;
	public int hp;
	public int score;
	public int escapeNum;

	[HideInInspector] public bool isGasPress;
	[HideInInspector] public bool isBrakePress;
	[HideInInspector] public bool isUserNitro;
	[HideInInspector] public bool isCrossCarSpeedUp;
	[HideInInspector] public bool isDead;
	[HideInInspector] public bool isCatched;
	[HideInInspector] public bool isHelp;

	public NitroSystem nitroSystem;
	public UIButton nitroBtn;
	[HideInInspector] public float startTimeUseNitro;

	[SerializeField] private GameManager gameManager;
	[SerializeField] private MissionManager missionManager;
	[SerializeField] private PoliceControl police;
	[SerializeField] private GameObject dialogRoot;
	[SerializeField] private DialogSystem dialogSystem;
	[SerializeField] private BackLightManager backLight;
	[SerializeField] private GameObject addMoreScorePF;

	[SerializeField] private float steerSpeed = 8f;
	[SerializeField] private float speedUpAdd = 30f;
	[SerializeField] private int crossScore = 20;
	[SerializeField] private int crashDamage = 20;
	[SerializeField] private int heartHp = 30;
	[SerializeField] private int moneyCarBonus = 100;
	[SerializeField] private int dolarBonus = 10;

	private int maxHp;
	private float power;
	private float brake;
	private float nitroTime;
	private float stepTime;
	private bool isBackLightOn;
	private float distance;
	private float scoreDistance;
	private float maxSpeedTime;
	private int crossCarNum;
	private int speedUpNum;
	private int bonus;
	private int gameMode = 1;
	private SoundManager soundManager;

	void Start () {
		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		gameMode = PlayerPrefsEncryption.GetInt("000000x50", 1);

		// "Car3" is id 2 in CarListData.
		string carName = PlayerPrefsEncryption.GetString("000000x40", Define.DEFAULT_CAR_SELECTED);
		CarListData.CarData car = new CarListData().GetCarData(int.Parse(carName.Substring(3)) - 1);
		maxSpeed = car.speed;
		maxHp = car.hp;
		hp = car.hp;
		power = car.power;
		brake = car.brake;
		nitroTime = car.nitro;
		isHelp = true;
		if (car.nitro == 0) {
			nitroBtn.isEnabled = false;
		}
	}

	void Update () {
		if (gameManager.gameState != GameState.PLAY || isDead) {
			return;
		}
		Drive();
		CheckNitro();

		float move = speed / 3 * Time.deltaTime;
		transform.Translate(Vector3.forward * move);
		float x = Mathf.Clamp(transform.position.x + Input.acceleration.x * steerSpeed * Time.deltaTime, -3.2f, 3.2f);
		transform.position = new Vector3(x, transform.position.y, transform.position.z);

		distance += move;
		scoreDistance += move;
		if (scoreDistance >= 1) {
			score += (int)scoreDistance;
			scoreDistance -= (int)scoreDistance;
		}
		if (speed >= maxSpeed) {
			maxSpeedTime += Time.deltaTime;
		}
		if (gameMode == 3) {
			UpdateMission();
		}
	}

	/// <summary>
	/// Nitro and the cross-car speed-up lift the top speed above maxSpeed while they last.
	/// </summary>
	void Drive () {
		bool isSpeedUp = isUserNitro || isCrossCarSpeedUp;
		float topSpeed = isSpeedUp ? maxSpeed + speedUpAdd : maxSpeed;

		if (isBrakePress) {
			if (Time.time - stepTime >= brake) {
				stepTime = Time.time;
				speed = Mathf.Max(Mathf.Min(speed, minSpeed), speed - 1);
			}
		} else if (isGasPress || isSpeedUp) {
			if (Time.time - stepTime >= (isSpeedUp ? power / 2 : power)) {
				stepTime = Time.time;
				speed = Mathf.Min(speed + 1, topSpeed);
			}
		} else {
			speed = Mathf.Lerp(speed, minSpeed, Time.deltaTime);
		}
		if (speed > topSpeed) {
			speed = Mathf.Max(topSpeed, speed - speedUpAdd * Time.deltaTime);
		}

		if (isBrakePress != isBackLightOn) {
			isBackLightOn = isBrakePress;
			if (isBackLightOn) {
				backLight.TurnOn();
			} else {
				backLight.TurnOff();
			}
		}
	}

	void CheckNitro () {
		if (isUserNitro && Time.time - startTimeUseNitro >= nitroTime) {
			isUserNitro = false;
			nitroSystem.NitroStop();
			nitroBtn.isEnabled = true;
		}
	}

	/// <summary>
	/// Mission ids are list positions: 1 seconds at max speed, 2 cars crossed, 3 escapes, 4 km.
	/// MissionManager counts 0 and 5 itself.
	/// </summary>
	void UpdateMission () {
		switch (missionManager.missionId) {
		case 1:
			missionManager.currentValue = (int)maxSpeedTime;
			break;
		case 2:
			missionManager.currentValue = crossCarNum;
			break;
		case 3:
			missionManager.currentValue = escapeNum;
			break;
		case 4:
			missionManager.currentValue = (int)(distance / 1000);
			break;
		}
	}

	void OnTriggerEnter (Collider other) {
		if (gameManager.gameState != GameState.PLAY || isDead) {
			return;
		}
		if (other.name.Equals("AddScoreCollider")) {
			other.gameObject.SetActive(false);
			score += crossScore;
			Instantiate(addMoreScorePF, transform.position + Vector3.up, Quaternion.identity);
			crossCarNum++;
			if (crossCarNum % 3 == 0) {
				SetCrossCarSpeedUp(3f);
			}
		} else if (other.CompareTag("Dolar")) {
			bonus += dolarBonus;
			other.transform.position = new Vector3(other.transform.position.x, other.transform.position.y, -300f);
		}
	}

	void OnCollisionEnter (Collision other) {
		if (gameManager.gameState != GameState.PLAY || isDead) {
			return;
		}
		if (other.gameObject.name.Equals("CarEnemy5 Mau")) {
			hp = Mathf.Min(hp + heartHp, maxHp);
			return;
		}
		if (other.gameObject.name.Equals("CarEnemy5 Tien")) {
			bonus += moneyCarBonus;
			return;
		}
		if (other.gameObject.CompareTag("Enemy")) {
			hp -= crashDamage;
		} else if (other.gameObject.CompareTag("Police")) {
			hp -= police.damage;
		} else {
			return;
		}
		speed = Mathf.Max(Mathf.Min(speed, minSpeed), speed - crashDamage);
		soundManager.CollisionSoundPlay();
		if (gameMode == 3 && missionManager.missionId == 5) {
			missionManager.currentValue = 0;
		}
		if (hp <= 0) {
			hp = 0;
			isDead = true;
			SetGameOver(1f, false, true);
		}
	}

	public void SetCrossCarSpeedUp (float time) {
		isCrossCarSpeedUp = true;
		speedUpNum++;
		Timing.RunCoroutine(WaitCrossCarSpeedUp(time));
	}

	IEnumerator<float> WaitCrossCarSpeedUp (float time) {
		yield return Timing.WaitForSeconds(time);
		speedUpNum--;
		isCrossCarSpeedUp = speedUpNum > 0;
	}

	/// <summary>
	/// gameOver false is the mode 4 escape, whose result offers Next.
	/// </summary>
	public void SetGameOver (float time, bool catched, bool gameOver) {
		Timing.RunCoroutine(WaitGameOver(time, catched, gameOver));
	}

	IEnumerator<float> WaitGameOver (float time, bool catched, bool gameOver) {
		yield return Timing.WaitForSeconds(time);
		if (gameManager.gameState == GameState.GAMEOVER) {
			yield break;
		}
		gameManager.gameState = GameState.GAMEOVER;
		isCatched = catched;
		dialogRoot.SetActive(true);
		if (gameMode == 3) {
			dialogSystem.SetupMissionResult(score, (int)maxSpeedTime, bonus, escapeNum, missionManager.missionReward, missionManager.missionComplete);
		} else {
			dialogSystem.SetupResult(isHelp, score, (int)maxSpeedTime, bonus, escapeNum, !gameOver);
		}
	}

	public void SetContinues () {
		dialogRoot.SetActive(false);
		isDead = false;
		isCatched = false;
		if (hp <= 0) {
			hp = maxHp;
		}
		police.transform.position = new Vector3(police.transform.position.x, 0, transform.position.z - 30f);
		gameManager.gameState = GameState.PLAY;
	}
}
