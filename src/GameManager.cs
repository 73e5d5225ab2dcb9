/*
 * Starts a round based on the stored value under "000000x50". Most modes run a countdown and then
 * set gameState to PLAY and police.isRun. Mode 3 instead pauses time and opens the dialog and the
 * mission manager. Update draws the countdown sprite and calls CheckGameState, which starts
 * RunWaitState once; that coroutine either starts play or, on a first run, shows the tutorial
 * objects and defers play through RunWaitTutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class GameManager : MonoBehaviour {
	
	public GameState gameState;

	[SerializeField] private CarControl player;
	[SerializeField] private PoliceControl police;

	[SerializeField] private UISprite countDown;

	[HideInInspector]
	public float countDownTime;

	[SerializeField] private TweenAlpha countDownTweenAlpha;

	private bool runWaiting;

	[SerializeField] private GameObject dialogSystem;
	[SerializeField] private MissionManager missionManager;
	private SoundManager soundManager;

	[SerializeField] private GameObject stopBtn;
	[SerializeField] private GameObject genDolar;
	private AdManager adManager;

	private int gameMode = 1;

	[SerializeField] private GameObject[] TutorialObjs;

	void Start () {
		soundManager = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();
		soundManager.GameplayBGM.GetComponent<AudioSource> ().Play ();

		adManager = GameObject.Find ("AdManager").GetComponent<AdManager>();
		adManager.HideBanner ();
		adManager.HideStickeez ();
		adManager.RequestInterstitial ();

		gameMode = PlayerPrefsEncryption.GetInt ("000000x50", 1);

		// Mode 3 skips the countdown; a timeScale of 0 freezes scaled time, and the object found
		// by the name Loading is destroyed.
		if (gameMode != 3) {
			gameState = GameState.WAITING;
			countDownTime = Time.time;

			// A value of 0 under "000000x11" (default Define.DEFAULT_SE) mutes and disables both
			// the player and police audio sources.
			if (PlayerPrefsEncryption.GetInt ("000000x11", Define.DEFAULT_SE) == 0) {
				player.gameObject.GetComponent<AudioSource> ().volume = 0;
				player.gameObject.GetComponent<AudioSource> ().enabled = false;
				police.gameObject.GetComponent<AudioSource> ().volume = 0;
				police.gameObject.GetComponent<AudioSource> ().enabled = false;
			} else {
				player.gameObject.GetComponent<AudioSource> ().enabled = true;
				police.gameObject.GetComponent<AudioSource> ().enabled = true;
			}
		} else {
			GameObject loading = GameObject.Find("Loading");
			Destroy (loading);
			Time.timeScale = 0;
			gameState = GameState.INTRO;
			dialogSystem.SetActive (true);
			missionManager.enabled = true;
		}
		if (gameMode == 5) {
			adManager.ShowBanner (false);
			adManager.ShowStickeez ("middleRight");
		}
	}

	void Update () {
		if (gameState == GameState.WAITING) {
			// Elapsed seconds choose the sprite: under 1 shows go_3, 1 to 2 shows go_2, 2 to 3
			// shows go_1, and then go; for example, 1.4 s shows go_2.
			if (Time.time - countDownTime >= 3) {
				countDown.spriteName = "go";
			} else if(Time.time - countDownTime >= 2 && Time.time - countDownTime < 3) {
				countDown.spriteName = "go_1";
			} else if(Time.time - countDownTime >= 1 && Time.time - countDownTime < 2) {
				countDown.spriteName = "go_2";
			} else if(Time.time - countDownTime >= 0 && Time.time - countDownTime < 1) {
				countDown.spriteName = "go_3";
			}
		}

		CheckGameState ();
	}

	IEnumerator<float> RunWaitTutorial () {
		yield return Timing.WaitForSeconds (3f);
		foreach (GameObject obj in TutorialObjs) {
			obj.SetActive (false);
		}
		gameState = GameState.PLAY;
		police.isRun = true;

		if (gameMode == 5) {
			genDolar.SetActive (true);
			stopBtn.SetActive (true);
		}
		if (gameMode == 4) {
			Timing.RunCoroutine (police.ShowLevelTitle (.5f, 1));
		}
	}

	/// <summary>
	/// Play starts at 4 s, one second after go appears. If "000000x12" is still 0, it is set to 1
	/// so the tutorial shows only once, and play waits 3 s more, 7 s in all.
	/// </summary>
	IEnumerator<float> RunWaitState () {
		yield return Timing.WaitForSeconds (4f);
		countDownTweenAlpha.enabled = true;

		if (PlayerPrefsEncryption.GetInt ("000000x12", 0) != 0) {
			gameState = GameState.PLAY;
			police.isRun = true;

			if (gameMode == 5) {
				genDolar.SetActive (true);
				stopBtn.SetActive (true);
			}
			if (gameMode == 4) {
				Timing.RunCoroutine (police.ShowLevelTitle (.5f, 1));
			}
		} else {
			PlayerPrefsEncryption.SetInt ("000000x12", 1);
			foreach (GameObject obj in TutorialObjs) {
				obj.SetActive (true);
			}

			Timing.RunCoroutine (RunWaitTutorial ());
		}
	}

	private void CheckGameState () {

		switch (gameState) {
			case GameState.WAITING:
				// runWaiting is never cleared in this class, so the wait sequence runs once per
				// GameManager instance.
				if (!runWaiting) {
					runWaiting = true;
					Timing.RunCoroutine (RunWaitState ());
				}
				break;
			case GameState.PLAY:
				break;
			case GameState.GAMEOVER:
				break;
		}
	}
}
