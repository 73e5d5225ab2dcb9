/*
 * Drives one button on the mode-select screen, chosen by the serialized btn value. Start finds the
 * sound and ad managers by object name, and for MODE3 only it shows a stored count on the Number
 * child and disables the button when that count is zero. OnClick plays the button sound, then
 * saves a mode and loads the road scene, opens or closes the reward-video dialog, or returns to
 * map selection.
 */
using UnityEngine;

public class SelectModeBtnManager : MonoBehaviour {

	public enum SelectModeBtn{
		MODE1,
		MODE2,
		MODE3,
		MODE4,
		MODE5,
		BACK,
		MODE6,
		CANCEL,
		SHOW_VIDEO
	};

	[SerializeField]
	private SelectModeBtn btn;

	[SerializeField]
	private GameObject selectMap;
	[SerializeField]
	private TweenAlpha selectMapAlpha;
	[SerializeField]
	private GameObject selectRoad;
	[SerializeField]
	private LoadSceneWithProgress loading;
	[SerializeField]
	private SelectCarManager selectCarManager;
	[SerializeField]
	private GameObject dialogVideo;


	private SoundManager soundManager;
	private AdManager adManager;
	private int missionNum;

	// Use this for initialization
	void Start () {
		// Both lookups use fixed names, so the scene must contain objects named exactly
		// SoundManager and AdManager that carry these components.
		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		adManager = GameObject.Find("AdManager").GetComponent<AdManager>();
		// Only MODE3 uses this value; 5 is the fallback passed in.
		missionNum = PlayerPrefsEncryption.GetInt("000000x81", 5);
		if(btn == SelectModeBtn.MODE3)
		{
			if(missionNum == 0)
			{
				GetComponent<UIButton>().isEnabled = false;
				transform.FindChild("Number").gameObject.SetActive(false);

			}

			// Runs even when the count is 0, so it writes "0" onto the hidden label.
			transform.FindChild("Number").GetComponent<UILabel>().text = missionNum + "";
		}
	}

	void OnClick()
	{
		soundManager.ButtonSoundPlay();

		switch(btn){
		case SelectModeBtn.MODE1:
			// Each mode case stores its own number, 1 to 6, under this shared key before the road
			// scene loads.
			PlayerPrefsEncryption.SetInt("000000x50", 1);
			soundManager.BGM.GetComponent<AudioSource>().Stop();
			adManager.HideStickeez();
			loading.LoadScene(Define.ROAD);
			break;
		case SelectModeBtn.MODE2:
			PlayerPrefsEncryption.SetInt("000000x50", 2);
			soundManager.BGM.GetComponent<AudioSource>().Stop();
			adManager.HideStickeez();
			loading.LoadScene(Define.ROAD);
			break;
		case SelectModeBtn.MODE3:
			PlayerPrefsEncryption.SetInt("000000x50", 3);
			PlayerPrefsEncryption.SetInt("000000x80", -1); // set start mission
			soundManager.BGM.GetComponent<AudioSource>().Stop();
			adManager.HideStickeez();
			loading.LoadScene(Define.ROAD);
			break;
		case SelectModeBtn.MODE4:
			PlayerPrefsEncryption.SetInt("000000x50", 4);
			soundManager.BGM.GetComponent<AudioSource>().Stop();
			adManager.HideStickeez();
			loading.LoadScene(Define.ROAD);
			break;
		case SelectModeBtn.MODE5:
			PlayerPrefsEncryption.SetInt("000000x50", 5);
			soundManager.BGM.GetComponent<AudioSource>().Stop();
			// When a reward video is ready, the scene change waits on the dialog, and the mode
			// saved above stays stored even if the player cancels.
			if(adManager.RewardBaseVideoIsLoaded())
			{
				dialogVideo.SetActive(true);
			}else
			{
				adManager.HideStickeez();
				loading.LoadScene(Define.ROAD);
			}
			break;
		case SelectModeBtn.MODE6:
			PlayerPrefsEncryption.SetInt("000000x50", 6);
			soundManager.BGM.GetComponent<AudioSource>().Stop();
			adManager.HideStickeez();
			loading.LoadScene(Define.ROAD);
			break;
		case SelectModeBtn.BACK:
			DoBack();
			break;
		case SelectModeBtn.CANCEL:
			dialogVideo.SetActive(false);
			// Restarts the music that MODE5 stopped before it opened the dialog.
			soundManager.BGM.GetComponent<AudioSource>().Play();
			break;
		case SelectModeBtn.SHOW_VIDEO:
			dialogVideo.SetActive(false);
			adManager.ShowRewardBasedVideoAd();
			break;
		}
	}
	public void DoBack()
	{
		selectCarManager.backState = 2;
		selectMap.SetActive(true);
		// Calling ResetToBeginning before Play restarts the fade from its first frame each time
		// the map panel comes back.
		selectMapAlpha.ResetToBeginning();
		selectMapAlpha.Play();
		selectRoad.SetActive(false);
	}
}
