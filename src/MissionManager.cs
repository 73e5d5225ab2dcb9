/*
 * Picks a random mission from the JSON mission data at start and rolls a target value within that
 * mission's range. It then passes the description and reward to the dialog. Each frame it updates
 * the progress label and sets missionComplete once currentValue reaches the target. currentValue
 * is public so progress can be raised from outside; for missions 0 and 5 this class itself adds
 * one per second of play.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour {
	[SerializeField] private GameManager gameManager;
	[SerializeField] private DialogSystem dialogSystem;
	[SerializeField] private UILabel missionValue;
	[SerializeField] private GameObject bonusLastMission;

	private JSONObject missionData;
	[HideInInspector] public int missionId;
	[HideInInspector] public int missionReward;
	[HideInInspector] public int currentValue;
	/// <summary>
	/// Target rolled in Start; the int overload of Random.Range excludes valueMax, so value_min 10
	/// and value_max 20 gives 10 to 19.
	/// </summary>
	private int value;
	[HideInInspector] public bool missionComplete;
	
	/// <summary>
	/// Set on the first frame in PLAY, so the one-second timer starts from gameplay rather than
	/// scene load.
	/// </summary>
	private bool startMission1 = false;
	private float checkTimeMission1 = 0;

	// Use this for initialization
	void Start () {
		missionComplete = false;	
		missionValue.gameObject.SetActive(true);
		missionData = new JSONObject (Define.MISSION_DATA, false);
		missionId = Random.Range(0, missionData.list.Count);
		
		string descriptionStart = missionData[missionId]["decription_start"].str;
		string descriptionEnd = missionData[missionId]["decription_end"].str;
		int valueMin = (int)missionData[missionId]["value_min"].n;
		int valueMax = (int)missionData[missionId]["value_max"].n;
		value = Random.Range(valueMin, valueMax);
		string missionDescription = descriptionStart + value.ToString() + descriptionEnd;
		missionReward = (int)missionData[missionId]["reward"].n;
		
		dialogSystem.SetupMission(missionDescription, missionReward);
		// SetupMission receives the base reward and the 5000 bonus is added afterwards, so
		// missionReward ends up larger than what was passed. A missing key defaults to 5, which
		// never grants the bonus.
		if (PlayerPrefsEncryption.GetInt("000000x81", 5) == 1) {
			bonusLastMission.SetActive(true);
			missionReward += 5000;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!startMission1 && gameManager.gameState == GameState.PLAY) {
			startMission1 = true;
			checkTimeMission1 = Time.time;
		}
		
		if (missionId == 0 || missionId == 5) {
			CheckMission1();
		}
		CheckDoMission();
	}
	
	void CheckDoMission () {
        missionValue.text = "! " + currentValue.ToString();
		if (value <= currentValue) {
			// Nothing here resets missionComplete, so once the target is reached it stays complete
			// for the rest of the scene.
			missionComplete = true;
		}
	}
	
	void CheckMission1 () {
		// Adds at most one per frame, and the timer advances only during PLAY; after a pause, the
		// first PLAY frame adds one and restarts the count.
		if (Time.time - checkTimeMission1 >= 1 && gameManager.gameState == GameState.PLAY) {
			checkTimeMission1 = Time.time;
			currentValue += 1;
		}
	}
}
