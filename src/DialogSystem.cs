/*
 * Fills and animates three dialogs: a mission dialog, a result dialog and a mission result dialog.
 * SetupResult and SetupMissionResult each hide the other dialogs and compute totalMoney from
 * score, speed, bonus and escapes. When a multiplier applies they scale totalMoney by bonusMode
 * times bonusX, and the payout is credited to the stored value under "000000x20". Rows and buttons
 * then pop in on staggered Timing coroutines, and WaitToResetMoney later swaps in the multiplied
 * total. OnDisable hides and rewinds everything and bumps disableCount so that shows still pending
 * from an earlier opening are dropped.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MovementEffects;

public class DialogSystem : MonoBehaviour {

	[SerializeField] private GameObject resultDialog;
	[SerializeField] private GameObject missionDialog;
	[SerializeField] private GameObject missionResultDialog;

	// ------ RESULT DIALOG ARGS ------

	[SerializeField] private UILabel 	 scoreLb;
	[SerializeField] private UILabel 	 scoreMoneyLb;

	[SerializeField] private UILabel 	 maxSpeedLb;
	[SerializeField] private UILabel 	 maxSpeedMoneyLb;

	[SerializeField] private UILabel 	 bonusCarLb;
	[SerializeField] private UILabel 	 bonusCarMoneyLb;

	[SerializeField] private UILabel 	 escapePolice;
	[SerializeField] private UILabel 	 escapePoliceMoneyLb;

	[SerializeField] private UILabel totalLb;

	[SerializeField] private GameObject scoreGroup;
	[SerializeField] private GameObject maxSpeedGroup;
	[SerializeField] private GameObject bonusGroup;
	[SerializeField] private GameObject policeGroup;
	[SerializeField] private GameObject totalGroup;

	[SerializeField] private GameObject RetryBtn;
	[SerializeField] private GameObject MenuBtn;
	[SerializeField] private GameObject NextBtn;


	// ------ MISSION DIALOG ARGS ------
	[SerializeField] private UILabel missionDescription;
	[SerializeField] private UILabel missionReward;

	// ------ MISSION RESULT DIALOG ARGS ------

	[SerializeField] private UILabel missionResultTitle;

	[SerializeField] private UILabel missionScoreLb;
	[SerializeField] private UILabel missionScoreMoneyLb;

	[SerializeField] private UILabel missionMaxSpeedLb;
	[SerializeField] private UILabel missionMaxSpeedMoneyLb;

	[SerializeField] private UILabel missionBonusCarLb;
	[SerializeField] private UILabel missionBonusCarMoneyLb;

	[SerializeField] private UILabel missionEscapePolice;
	[SerializeField] private UILabel missionEscapePoliceMoneyLb;

	[SerializeField] private UILabel missionRewardMoneyLb;

	[SerializeField] private UILabel missionTotalLb;

	[SerializeField] private GameObject missionScoreGroup;
	[SerializeField] private GameObject missionMaxSpeedGroup;
	[SerializeField] private GameObject missionBonusGroup;
	[SerializeField] private GameObject missionEscapeGroup;
	[SerializeField] private GameObject missionRewardGroup;
	[SerializeField] private GameObject missionTotalGroup;

	[SerializeField] private GameObject missionRetryBtn;
	[SerializeField] private GameObject missionMainMenuBtn;
	[SerializeField] private GameObject missionNextBtn;


	// ------ HANDLING CONTINUE ARGS AFTER WATCH VIDEO ------
	[SerializeField] private TweenAlpha continuesBonus;
	[SerializeField] private TweenAlpha continuesNote;
	[SerializeField] private TweenScale continuesContinuesBtn;
	[SerializeField] private TweenScale continuesMenuBtn;

	// ------ HANDLING BONUS ARGS ------
	[SerializeField] private UILabel xBonus;
	[SerializeField] private PoliceControl policeControl;

	// ------ HELP ME BTN ------
	[SerializeField] private GameObject helpMeBtn;

	// ------ ARGS ------
	private float bonusX = 1;
	/// <summary>
	/// bonusMode is set to 2 when "000000x50" is 2, and to policeControl.bonusFlag when it is 4 (in
	/// SetupResult only); any other mode leaves its previous value, starting at 1. bonusX is
	/// re-read from "000000x72" (default 1) on each result setup.
	/// </summary>
	private float bonusMode = 1;
	/// <summary>
	/// Extra money per escape on top of 500, chosen from the stored value under "000000x30": 1
	/// gives 0, 2 gives 100, 3 gives 200 and 4 gives 300; any other value leaves it unchanged.
	/// </summary>
	private int bonusEscape;
	private int selectMode = 1;
	/// <summary>
	/// Last computed payout, already multiplied when a bonus applies; WaitToResetMoney reads it
	/// only after its delay, so it must be final by then.
	/// </summary>
	public int totalMoney;
	/// <summary>
	/// Generation counter bumped by OnDisable; the delayed coroutines compare it with the value
	/// they captured before waiting.
	/// </summary>
	private int disableCount;

	private AdManager adManager; 

	/// <summary>
	/// Needs a scene object named AdManager that carries an AdManager component, since
	/// GameObject.Find returns null otherwise and the GetComponent call then throws.
	/// </summary>
	void Start () {
		adManager = GameObject.Find("AdManager").GetComponent<AdManager>();

		if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 1) {
			bonusEscape = 0;
		} else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 2) {
			bonusEscape = 100;
		} else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 3) {
			bonusEscape = 200;
		} else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 4) {
			bonusEscape = 300;
		}
	}
	
	/// <summary>
	/// Stopping Unity coroutines does not stop the Timing coroutines started here, so disableCount
	/// tells the delayed shows started before the dialog was hidden to do nothing.
	/// </summary>
	void OnDisable() {
		StopAllCoroutines ();
		disableCount++;

		// RESULT DIALOG ANIMATION RESET
		scoreGroup.SetActive (false);
		// Each row is hidden and its TweenScale rewound, so the next WaitToEnable plays the pop-in
		// from the start rather than from its finished state.
		scoreGroup.GetComponent<TweenScale> ().ResetToBeginning();

		maxSpeedGroup.SetActive (false);
		maxSpeedGroup.GetComponent<TweenScale> ().ResetToBeginning();

		bonusGroup.SetActive (false);
		bonusGroup.GetComponent<TweenScale> ().ResetToBeginning();

		policeGroup.SetActive (false);
		policeGroup.GetComponent<TweenScale> ().ResetToBeginning();

		totalGroup.SetActive (false);
		totalGroup.GetComponent<TweenScale> ().ResetToBeginning();

		RetryBtn.SetActive (false);
		RetryBtn.GetComponent<TweenScale> ().ResetToBeginning();

		MenuBtn.SetActive (false);
		MenuBtn.GetComponent<TweenScale> ().ResetToBeginning();

		NextBtn.SetActive (false);
		NextBtn.GetComponent<TweenScale> ().ResetToBeginning();


		// CONTINUE ANIMATION RESET
		continuesBonus.ResetToBeginning ();
		// Rewound and re-enabled so these tweens run again from the start when the dialog is next
		// shown.
		continuesBonus.enabled = true;
		continuesNote.ResetToBeginning ();
		continuesNote.enabled = true;
		continuesContinuesBtn.ResetToBeginning ();
		continuesContinuesBtn.enabled = true;
		continuesMenuBtn.ResetToBeginning ();
		continuesMenuBtn.enabled = true;
		xBonus.GetComponent<TweenScale> ().ResetToBeginning ();
		xBonus.GetComponent<TweenScale> ().enabled = true;

	}

	/// <summary>
	/// Shows only the mission dialog; a reward of 300 is displayed as "REWARD 300".
	/// </summary>
	public void SetupMission(string description, int reward) {
		// Deactive dialog
		resultDialog.SetActive(false);
		missionResultDialog.SetActive (false);

		// Active this dialog
		missionDialog.SetActive (true);

		// Setup mission description
		missionDescription.text = description;
		missionReward.text = "REWARD " + reward.ToString ();
	}

	/// <summary>
	/// continues picks the button layout: false offers Retry and Menu, while true offers Next, or
	/// only Menu when policeControl.lv is 5.
	/// </summary>
	public void SetupResult(bool isHelp, int score, int maxSpeed, int bonus, int escapeNum, bool continues = false) {

		// Same lookup as in Start, repeated so each result uses the value stored at that moment.
		if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 1) {
			bonusEscape = 0;
		} else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 2) {
			bonusEscape = 100;
		} else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 3) {
			bonusEscape = 200;
		} else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 4) {
			bonusEscape = 300;
		}

		// The help button shows only if the network is reachable, the value under "000000x111" is
		// still 0, and isHelp is true.
		if (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefsEncryption.GetInt ("000000x111", 0) == 0) {
			helpMeBtn.SetActive (isHelp);
		} else {
			helpMeBtn.SetActive (false);
		}

		// Undoes the larger green look left by an earlier WaitToResetMoney, so the base total
		// first appears small and yellow.
		totalLb.transform.localScale = new Vector3 (.4f, .4f, .4f);
		totalLb.color = new Color(1,1,0);

		// Setting bonus for the endless mode with heavy police car
		selectMode = PlayerPrefsEncryption.GetInt ("000000x50", 1);
		if (selectMode == 2) {
			bonusMode = 2;
		} else if(selectMode == 4) {
			bonusMode = policeControl.bonusFlag;
		}

		// Setting bonus by using VIDEO REWARD FUCKING ADS
		bonusX = PlayerPrefsEncryption.GetFloat ("000000x72", 1);

		// Deactive dialog
		missionDialog.SetActive(false);
		missionResultDialog.SetActive (false);

		// Active this dialog
		resultDialog.SetActive (true);

		// Each row shows the raw figure and the money it earns; score pays one per ten points with
		// integer division, so 1234 earns 123.
		scoreLb.text = score.ToString ();
		scoreMoneyLb.text = (score / 10).ToString ();

		maxSpeedLb.text = maxSpeed.ToString() + " s";
		maxSpeedMoneyLb.text = maxSpeed.ToString ();

		bonusCarMoneyLb.text = bonus.ToString ();

		escapePolice.text = escapeNum.ToString();
		// Every escape pays 500 plus bonusEscape, so 2 escapes with bonusEscape 100 earn 1200.
		escapePoliceMoneyLb.text = (escapeNum * (500 + bonusEscape)).ToString();

		// Caculate reward money
		totalMoney = (score / 10) + maxSpeed + bonus + escapeNum * (500 + bonusEscape);
		// Example: score 1234, maxSpeed 80, bonus 50 and 2 escapes at 600 each give 123 + 80 + 50
		// + 1200 = 1453 as the base total.
		totalLb.text = totalMoney.ToString (); 


		// Play animation fucking tweeners sucking
		Timing.RunCoroutine (WaitToEnable (scoreGroup, 0f));
		// Rows follow a quarter second apart, ending with the total row at 1 s.
		Timing.RunCoroutine (WaitToEnable (maxSpeedGroup, 0.25f));
		Timing.RunCoroutine (WaitToEnable (bonusGroup, 0.5f));
		Timing.RunCoroutine (WaitToEnable (policeGroup, 0.75f));
		Timing.RunCoroutine (WaitToEnable (totalGroup, 1f));


		// In this path Next stays hidden and the payout is credited at once.
		if (!continues) {
			// True for Bonus
			if (bonusMode > 1 || bonusX > 1) {
				// A bonus applies when either multiplier exceeds 1; bonusMode 2 with bonusX 1.5
				// shows "X3" and turns 1453 into 4359, and the int cast drops any fraction.
				xBonus.text = "X" + (bonusMode * bonusX).ToString ();
				totalMoney = (int)(bonusMode * bonusX * totalMoney);
				// The label keeps the base total until 2.5 s, after the X badge pops in at 1.5 s;
				// the buttons follow at 2.75 s.
				Timing.RunCoroutine (WaitToResetMoney (2.5f));
				NextBtn.SetActive (false);

				Timing.RunCoroutine (WaitToEnable (xBonus.gameObject, 1.5f));
				Timing.RunCoroutine (WaitToEnable (RetryBtn, 2.75f));
				Timing.RunCoroutine (WaitToEnable (MenuBtn, 2.75f));

				// Adds the multiplied total to the value under "000000x20", starting from
				// Define.DEFAULT_MONEY when nothing is stored.
				PlayerPrefsEncryption.SetInt ("000000x20", PlayerPrefsEncryption.GetInt ("000000x20", Define.DEFAULT_MONEY) + totalMoney);
			} else {
				NextBtn.SetActive (false);
				Timing.RunCoroutine (WaitToEnable (RetryBtn, 1.25f));
				Timing.RunCoroutine (WaitToEnable (MenuBtn, 1.25f));

				PlayerPrefsEncryption.SetInt ("000000x20", PlayerPrefsEncryption.GetInt ("000000x20", Define.DEFAULT_MONEY) + totalMoney);
			}
		} else {
			// True for Bonus
			if (bonusMode > 1 || bonusX > 1) {
				// In the continue path totalMoney is multiplied and shown but never written to
				// "000000x20"; Retry, Menu and Next are hidden first, and one is revealed after
				// the badge.
				xBonus.text = "X" + (bonusMode * bonusX).ToString ();
				totalMoney = (int)(bonusMode * bonusX * totalMoney);
				Timing.RunCoroutine (WaitToResetMoney (2.5f));
				RetryBtn.SetActive (false);
				MenuBtn.SetActive (false);
				NextBtn.SetActive (false);

				Timing.RunCoroutine (WaitToEnable (xBonus.gameObject, 1.5f));
				// At policeControl.lv 5 only Menu is offered, otherwise Next; in both cases Menu's
				// local x is set to -50.
				if (policeControl.lv == 5) {
					Timing.RunCoroutine (WaitToEnable (MenuBtn, 2.75f));
					MenuBtn.transform.localPosition = new Vector3 (-50, MenuBtn.transform.localPosition.y, MenuBtn.transform.localPosition.z);
				} else {
					Timing.RunCoroutine (WaitToEnable (NextBtn, 2.75f));
					MenuBtn.transform.localPosition = new Vector3 (-50, MenuBtn.transform.localPosition.y, MenuBtn.transform.localPosition.z);
				}
			} else {
				// Without a bonus, the single button arrives at 1.25 s, just after the total row.
				if (policeControl.lv == 5) {
					Timing.RunCoroutine (WaitToEnable (MenuBtn, 1.25f));
				} else {
					Timing.RunCoroutine (WaitToEnable (NextBtn, 1.25f));
				}
			}
		}

		// Range(0, 100) returns 0 to 99, so 71 of the 100 values pass: roughly a 71% chance of an
		// interstitial one second later.
		if (UnityEngine.Random.Range (0, 100) <= 70) {
			Debug.LogError ("Vao day coi nào");
			Timing.RunCoroutine (WaitToShowAds (1f));
		}

	}

	/// <summary>
	/// This coroutine has no disableCount check, so the ad still shows if the dialog is hidden
	/// within that second.
	/// </summary>
	IEnumerator<float> WaitToShowAds (float time) {
		yield return Timing.WaitForSeconds (time);
		adManager.ShowInterstitial ();
	}

	/// <summary>
	/// If OnDisable runs during the wait, the captured count no longer matches and obj stays
	/// hidden. Otherwise obj is activated and its TweenScale played, so every object passed here
	/// needs that component.
	/// </summary>
	IEnumerator<float> WaitToEnable (GameObject obj, float time) {
		int count = disableCount;
		yield return Timing.WaitForSeconds (time);
		if (count != disableCount) {
			yield break;
		}
		obj.SetActive(true);
		obj.GetComponent<TweenScale> ().Play ();
	}

	/// <summary>
	/// Uses the same disableCount guard, then writes both the result and the mission total labels
	/// whichever dialog is open, using totalMoney as it stands when the wait ends.
	/// </summary>
	IEnumerator<float> WaitToResetMoney (float time) {
		int count = disableCount;
		yield return Timing.WaitForSeconds (time);
		if (count != disableCount) {
			yield break;
		}
		totalLb.transform.localScale = new Vector3 (.55f, .55f, .55f);
		totalLb.text = totalMoney.ToString ();
		totalLb.color = new Color(0.514f,1,0.184f);

		missionTotalLb.transform.localScale = new Vector3 (.55f, .55f, .55f);
		missionTotalLb.text = totalMoney.ToString ();
		missionTotalLb.color = new Color(0.514f,1,0.184f);
	}

	/// <summary>
	/// reward counts only when missionComplete is true; the total is credited on both outcomes, and
	/// bonusMode is set only for mode 2.
	/// </summary>
	public void SetupMissionResult(int score, int maxSpeed, int bonus, int escapeNum, int reward, bool missionComplete) {
		if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 1) {
			bonusEscape = 0;
		} else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 2) {
			bonusEscape = 100;
		} else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 3) {
			bonusEscape = 200;
		} else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 4) {
			bonusEscape = 300;
		}
		// The help button is never offered on the mission result.
		helpMeBtn.SetActive (false);

		missionTotalLb.transform.localScale = new Vector3 (.4f, .4f, .4f);
		missionTotalLb.color = new Color(1,1,0);

		// Setting bonus for the endless mode with heavy police car
		selectMode = PlayerPrefsEncryption.GetInt ("000000x50", 1);
		if (selectMode == 2) {
			bonusMode = 2;
		}

		// Setting bonus by using VIDEO REWARD FUCKING ADS
		bonusX = PlayerPrefsEncryption.GetFloat ("000000x72", 1);

		// Deactive dialog
		missionDialog.SetActive(false);
		resultDialog.SetActive(false);

		// Active this dialog
		missionResultDialog.SetActive (true);

		// Check if Mission is faild
		if (missionComplete == false) {
			// Zeroed before the sum, so a failed mission earns only the run figures.
			reward = 0;
		}

		missionScoreLb.text = score.ToString ();
		missionScoreMoneyLb.text = (score / 10).ToString ();

		missionMaxSpeedLb.text = maxSpeed.ToString() + " s";
		missionMaxSpeedMoneyLb.text = maxSpeed.ToString ();

		missionBonusCarMoneyLb.text = bonus.ToString ();

		missionEscapePolice.text = escapeNum.ToString();
		missionEscapePoliceMoneyLb.text = (escapeNum * (500 + bonusEscape)).ToString();

		missionRewardMoneyLb.text = reward.ToString ();

		// Caculate reward money
		totalMoney = (score / 10) + maxSpeed + bonus + escapeNum * (500 + bonusEscape) + reward;
		// This is the SetupResult sum plus reward; for example, 1453 plus a reward of 300 gives
		// 1753.
		missionTotalLb.text = totalMoney.ToString (); 


		// Play animation fucking tweeners sucking
		Timing.RunCoroutine (WaitToEnable (missionScoreGroup, 0f));
		// With six rows the total lands at 1.25 s, so each later step comes 0.25 s after its
		// SetupResult counterpart.
		Timing.RunCoroutine (WaitToEnable (missionMaxSpeedGroup, 0.25f));
		Timing.RunCoroutine (WaitToEnable (missionBonusGroup, 0.5f));
		Timing.RunCoroutine (WaitToEnable (missionEscapeGroup, 0.75f));
		Timing.RunCoroutine (WaitToEnable (missionRewardGroup, 1f));
		Timing.RunCoroutine (WaitToEnable (missionTotalGroup, 1.25f));

		// Calculate the missions left
		if (missionComplete) {
			// Decrements the count under "000000x81" (default 5) and clamps it at 0; reaching 0
			// disables the Next button's UIButton, which nothing here re-enables.
			int missionLeft = PlayerPrefsEncryption.GetInt ("000000x81", 5);
			missionLeft -= 1;
			if (missionLeft <= 0) {
				missionLeft = 0;
				missionNextBtn.GetComponent<UIButton> ().isEnabled = false;
			}
			PlayerPrefsEncryption.SetInt ("000000x81", missionLeft);

			// Bonus timing: badge at 1.75 s, multiplied total at 2.75 s, and Next and Menu at 3 s.
			if (bonusMode > 1 || bonusX > 1) {
				xBonus.text = "X" + (bonusMode * bonusX).ToString ();
				totalMoney = (int)(bonusMode * bonusX * totalMoney);
				Timing.RunCoroutine (WaitToResetMoney (2.75f));
				missionResultTitle.text = "MISSION COMPLETED";
				missionRetryBtn.SetActive (false);

				Timing.RunCoroutine (WaitToEnable (xBonus.gameObject, 1.75f));
				Timing.RunCoroutine (WaitToEnable (missionNextBtn, 3f));
				Timing.RunCoroutine (WaitToEnable (missionMainMenuBtn, 3f));
			} else {
				missionResultTitle.text = "MISSION COMPLETED";
				missionRetryBtn.SetActive (false);
				Timing.RunCoroutine (WaitToEnable (missionNextBtn, 1.5f));
				Timing.RunCoroutine (WaitToEnable (missionMainMenuBtn, 1.5f));
			}
		} else {
			// On failure Next is hidden and Retry and Menu are offered instead.
			if (bonusMode > 1 || bonusX > 1) {
				xBonus.text = "X" + (bonusMode * bonusX).ToString ();
				totalMoney = (int)(bonusMode * bonusX * totalMoney);
				Timing.RunCoroutine (WaitToResetMoney (2.75f));
				Debug.Log ("TIEN TIEN " + totalMoney);
				missionResultTitle.text = "MISSION FAILED";
				reward = 0;
				missionNextBtn.SetActive (false);

				Timing.RunCoroutine (WaitToEnable (xBonus.gameObject, 1.75f));
				Timing.RunCoroutine (WaitToEnable (missionRetryBtn, 3f));
				Timing.RunCoroutine (WaitToEnable (missionMainMenuBtn, 3f));
			} else {
				missionResultTitle.text = "MISSION FAILED";
				reward = 0;
				missionNextBtn.SetActive (false);
				Timing.RunCoroutine (WaitToEnable (missionRetryBtn, 1.5f));
				Timing.RunCoroutine (WaitToEnable (missionMainMenuBtn, 1.5f));
			}
		}

		// Credited on both success and failure, with the multiplier already applied when it ran.
		PlayerPrefsEncryption.SetInt ("000000x20", PlayerPrefsEncryption.GetInt ("000000x20", Define.DEFAULT_MONEY) + totalMoney);

		// Same 71% interstitial roll as in SetupResult.
		if (UnityEngine.Random.Range (0, 100) <= 70) {
			Debug.LogError ("Vao day coi nào");
			Timing.RunCoroutine (WaitToShowAds (1f));
		}
	}
}
