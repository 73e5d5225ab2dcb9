/*
 * Drives the in-game buttons. Each instance is set in the Inspector to one GamePlayBtn value, and
 * the OnClick and OnPress messages switch on that value to pause, resume, restart, leave for the
 * main menu, fire nitro or ask for help through the FB SDK. Start must have looked up the scene's
 * manager objects by name before any click, because most cases use them. Pausing works through
 * Time.timeScale, so both scene-leaving cases set it back to 1 before loading.
 */
using UnityEngine;

public class GamePlayUIControl : MonoBehaviour 
{		
	/// <summary>
	/// Actions a button can stand for. OnClick handles all of them except RATE, HELP, GAS and
	/// BRAKE, and OnPress reacts only to GAS.
	/// </summary>
	public enum GamePlayBtn{
		START_MISSION,
		PAUSE,
		RESUME,
		RETRY,
		MAINMENU,
		RATE,
		HELP,
		GAS,
		BRAKE,
		NITRO,
		NEXT,
		CONTINUES,
		STOP,
		CHANGE_CAM,
		HELP_ME
	}		
	/// <summary>
	/// Chosen per button instance in the Inspector, and it decides which branch of OnClick runs.
	/// </summary>
	[SerializeField]private GamePlayBtn 		gamePlayBtn = GamePlayBtn.PAUSE;		
	[SerializeField] private CarControl 	carControl;
	[SerializeField] private PoliceControl 	policeControl;
	[SerializeField] private GameObject 	pauseBG;
	[SerializeField] private GameObject 	pauseBG2;
	[SerializeField] private GameObject 	pauseLeftBar;
	[SerializeField] private GameObject 	pauseTitle;
	[SerializeField] private GameObject 	dialogObj;	 
	[SerializeField] private GameObject 	resultDialogObj;	
	[SerializeField] private GameObject 	continuesDialogObj;
	[SerializeField] private UILabel 		continuesBonusLb;
	[SerializeField] private GameObject 	xBonus;
	[SerializeField] private DialogSystem 	dialogSystem;
	[SerializeField] private FollowCamera 	followCamera;
		
	/// <summary>
	/// Waiting indicator that is shown while a help request is in progress and hidden when the
	/// login or feed callback reports back.
	/// </summary>
	[SerializeField] private GameObject 	fbWatting;
	
	private LoadSceneWithProgress	loading;	
	private GameObject 				soundManagerObj;		
	private SoundManager 			soundManager;	
	private GameManager				gameManager;	
	private MissionManager			missionManager;
	private AdManager				adManager;
	private FollowCamera			mainCam;
	private AnalyticsManager		analyticsManager;
	
	
	/// <summary>
	/// Finds the shared manager objects by their exact scene names. If one is missing,
	/// GameObject.Find returns null and the GetComponent call throws, which leaves the later fields
	/// unset.
	/// </summary>
	void Start () 
	{		
		loading 			= GameObject.Find("LoadingRoad").GetComponent<LoadSceneWithProgress>();
		soundManagerObj 	= GameObject.Find("SoundManager");
		soundManager 		= soundManagerObj.GetComponent<SoundManager>();		
		gameManager 		= GameObject.Find("GameManager").GetComponent<GameManager>();
		missionManager 		= GameObject.Find("MissionManager").GetComponent<MissionManager>();
		adManager 			= GameObject.Find("AdManager").GetComponent<AdManager>();
		mainCam				= GameObject.Find("Main Camera").GetComponent<FollowCamera>();
		analyticsManager	= GameObject.Find("AnalyticsManager").GetComponent<AnalyticsManager>();
	}	
		
	void OnClick(){		
		switch(gamePlayBtn){		
		case GamePlayBtn.PAUSE:
			soundManager.ButtonSoundPlay();
			carControl		.GetComponent<AudioSource>().enabled = false;
			policeControl	.GetComponent<AudioSource>().enabled = false;
			// Freezing timeScale stops time-scaled motion and physics until RESUME or a
			// scene-leaving case restores it.
			Time.timeScale = 0; 
			pauseBG.SetActive(true);
			pauseBG2.SetActive(true);
			pauseLeftBar.SetActive(true); 
			pauseTitle.SetActive(true);
			// The slide-in tween is created on the first pause only, moving the bar from x -515 to
			// 0 in 0.25 s. Later pauses replay the tween that already exists.
			if( pauseLeftBar.GetComponent<TweenPosition>() == null) { 			
				pauseLeftBar.AddComponent<TweenPosition>();										
				TweenPosition tweenPosition = pauseLeftBar.GetComponent<TweenPosition>(); 				
				tweenPosition.from 		= new Vector3(-515, 0, 0);
				tweenPosition.to 		= Vector3.zero;
				tweenPosition.duration 	= 0.25f;
			}else{				
				pauseLeftBar.GetComponent<TweenPosition>().Play();				
			}
			// The title tween moves from (110, 140) to (-105, 140) over the same 0.25 s.
			if(pauseTitle.GetComponent<TweenPosition>() == null) {
				pauseTitle.AddComponent<TweenPosition>();										
				TweenPosition tweenPosition = pauseTitle.GetComponent<TweenPosition>(); 				
				tweenPosition.from		= new Vector3(110, 140, 0);
				tweenPosition.to		= new Vector3(-105, 140, 0);
				tweenPosition.duration 	= 0.25f;
			}else{				
				pauseTitle.GetComponent<TweenPosition>().Play();				
			}
			break;			
		case GamePlayBtn.RESUME:
			soundManager.ButtonSoundPlay();
			carControl.		GetComponent<AudioSource>().enabled = true;
			policeControl.	GetComponent<AudioSource>().enabled = true;
			// This assumes PAUSE ran first, because the tweens exist only after it. The bar and
			// title are slid back out rather than deactivated.
			pauseLeftBar.	GetComponent<TweenPosition>().PlayReverse();
			pauseTitle.		GetComponent<TweenPosition>().PlayReverse();
			Time.timeScale = 1;
			pauseBG.SetActive(false);
			pauseBG2.SetActive(false);
			break;
		case GamePlayBtn.START_MISSION:			
			soundManager.ButtonSoundPlay();
			Time.timeScale = 1;
			// When the stored value read with the DEFAULT_SE default is 0, both car sounds are
			// muted and disabled. Otherwise they are only re-enabled, and their volume is left as
			// it was.
			if(PlayerPrefsEncryption.GetInt("000000x11", Define.DEFAULT_SE) == 0){
				carControl.		gameObject.GetComponent<AudioSource>().volume = 0;				
				carControl.		gameObject.GetComponent<AudioSource>().enabled = false;
				policeControl.	gameObject.GetComponent<AudioSource>().volume = 0;
				policeControl.	gameObject.GetComponent<AudioSource>().enabled = false;		
			}else{
				carControl.		gameObject.GetComponent<AudioSource>().enabled = true;
				policeControl.	gameObject.GetComponent<AudioSource>().enabled = true;
			}			
			dialogObj.SetActive(false);
			// Hands control to GameManager in the WAITING state, with the click time stored as
			// countDownTime.
			gameManager.gameState = GameState.WAITING;
			gameManager.countDownTime = Time.time;
			break;
		case GamePlayBtn.RETRY:	

				soundManager.ButtonSoundPlay();
				loading.name = "Loading";
				Time.timeScale = 1;
				// Stores -1 under this key only when the mission was completed before the retry.
				if(missionManager.missionComplete){
					PlayerPrefsEncryption.SetInt("000000x80", -1);
				}				
				adManager.HideBanner();			
				// Both RETRY and MAINMENU save the camera index to preferences before loading.
				// RETRY reloads the current level by its name.
				PlayerPrefsEncryption.SetInt("000000x110", mainCam.camIndex);
				loading.		LoadScene(Application.loadedLevelName);		

			break;
		case GamePlayBtn.MAINMENU:
			
			// Money is credited only when the stored value read here is 4, the car still has hp,
			// was not caught, and the state is GAMEOVER. dialogSystem.totalMoney is then added to
			// the stored total, which counts as Define.DEFAULT_MONEY if it was never set. For
			// example, a total of 500 and a run worth 120 becomes 620.
			if(PlayerPrefsEncryption.GetInt("000000x50", 1) == 4){
				if(carControl.hp > 0){
					if(!carControl.isCatched){
						if(gameManager.gameState == GameState.GAMEOVER){
							PlayerPrefsEncryption.SetInt("000000x20", PlayerPrefsEncryption.GetInt("000000x20", Define.DEFAULT_MONEY) + dialogSystem.totalMoney);
						}
					}
				}
			}
			
			soundManager.		GameplayBGM.GetComponent<AudioSource>().Stop();
			soundManager.ButtonSoundPlay();
			// timeScale is global and survives scene loads, so it is reset here in case the menu
			// was opened while paused.
			Time.timeScale = 1;							
			Destroy(soundManagerObj);
			adManager.HideBanner();
			PlayerPrefsEncryption.SetInt("000000x110", mainCam.camIndex);
			loading.LoadScene(Define.MAINMENU);
			break;		
		// The nitro button is disabled here, so a second press does nothing until it is enabled
		// again. startTimeUseNitro records when the boost began.
		case GamePlayBtn.NITRO:						
			soundManager.NitroSoundPlay();
			carControl.isUserNitro = true;
			carControl.nitroSystem.NitroStart();
			carControl.nitroBtn.isEnabled = false;
			carControl.startTimeUseNitro = Time.time;
			SetVibrate();			
			break;
		case GamePlayBtn.NEXT:
			// Swaps the result dialog for the continue dialog, fills its label with the police
			// control's next bonus text, and hides xBonus.
			continuesBonusLb.text 	= policeControl.nextBonusText;
			resultDialogObj.SetActive(false);
			continuesDialogObj.SetActive(true);
			xBonus.SetActive(false);
			break;
		case GamePlayBtn.CONTINUES:
			continuesDialogObj.SetActive(false);
			dialogObj.SetActive(false);
			carControl.SetContinues();
			break;
		case GamePlayBtn.STOP:
			carControl.SetGameOver(0.5f, false, true);
			break;
		case GamePlayBtn.CHANGE_CAM:
			followCamera.ChangeCamPosition();
			break;	
		case GamePlayBtn.HELP_ME:	
				
			// A feed post is attempted only while carControl.isHelp is set. A user who is not
			// logged in is first sent through FB.Login asking for publish_actions, and that path
			// ends in LoginCallback.
			analyticsManager.LogEvent("Facebbook", "Help me request");
			fbWatting.SetActive(true);
			if(carControl.isHelp){
				if(FB.IsLoggedIn){
					FBFeed();
				}else{
					FB.Login("publish_actions", LoginCallback);
				}
			}			
			break;
		}
	}
	
		
	/// <summary>
	/// Hides the waiting indicator when login failed or ended without a session. It posts the feed
	/// only once the user is logged in.
	/// </summary>
	void LoginCallback(FBResult result) {
		if(result.Error != null){
			fbWatting.SetActive(false);
		}else if(!FB.IsLoggedIn){			
			fbWatting.SetActive(false);
		}else{
			FBFeed();
		}
	}
	
		
	
	/// <summary>
	/// Posts the help feed story. The text switches to Vietnamese when the device language is
	/// Vietnamese.
	/// </summary>
	void FBFeed()
	{	
			string msg = "“OMG!!! What is going on? I’m driving the real car on highway!!!” – That’s all about Traffic Racing Escape. Get ready for one of the most thrilling and exciting races that you have ever been experienced to. "; 
			if(Application.systemLanguage == SystemLanguage.Vietnamese){
				msg = "“Thật không thể tin nổi!!! Chuyện gì đã xảy ra thế này? Tôi đang ngồi lái một chiếc xe thực sự đang phi nhanh trên đường cao tốc!!!” – Đó là trải nghiệm chung của mọi người khi chơi game Dua xe 3d. Hãy sẵn sàng để trải nghiệm những cuộc đua gay cấn và kịch tính nhất. ";
			}
			FB.Feed(
				linkCaption	: "Traffic Racing Escape",
			    picture		: "http://studio.example/Images/full_screen_small3.jpg",
			    linkName	: "Traffic Racing Escape",
			    link		: "https://play.google.com/store/apps/details?id=com.example.trafficracingescape.v1",			   
			    linkDescription	: msg,
			    callback 	: delegate(FBResult result) 
			    { 
					// A null or empty error counts as success. In that case isHelp is cleared, the
					// car continues through SetContinues, and 1 is stored under this key. Any
					// error only hides the indicator.
					if(result.Error == null || result.Error == ""){
						fbWatting.SetActive(false);	
						carControl.isHelp = false;
						carControl.SetContinues();
						PlayerPrefsEncryption.SetInt("000000x111", 1);
					}else{
						fbWatting.SetActive(false);
					}
			    }
			);			
	}
	
	
	/// <summary>
	/// Gas is held for exactly as long as the GAS button is pressed: pressing sets isGasPress and
	/// releasing clears it. Other buttons ignore presses.
	/// </summary>
	void OnPress(bool isPressDown){
		if(isPressDown){
			if(gamePlayBtn == GamePlayBtn.GAS){
				carControl.isGasPress = true;
			}
		}else{
			if(gamePlayBtn == GamePlayBtn.GAS){
				carControl.isGasPress = false;
			}
		}
	}
	
	/// <summary>
	/// Used by the NITRO case to make the handheld device vibrate.
	/// </summary>
	void SetVibrate(){
		Handheld.Vibrate();
	}
}
