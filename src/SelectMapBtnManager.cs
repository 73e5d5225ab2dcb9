/*
 * Drives a map-selection screen where each button carries this component and the serialized btn
 * field decides what a click does. Clicking a map highlights it through CheckMapSelected. The
 * choice is saved under the encrypted preference key only when SelectCarManager.CountCar meets
 * that map's car requirement; otherwise the next button is disabled and the unlock text is shown.
 * NEXT opens the road panel with a picture based on the saved map, and BACK returns to the
 * car-selection panels and replays their tweens. Both navigation paths set
 * selectCarManager.backState before hiding the map panel.
 */
using UnityEngine;

public class SelectMapBtnManager : MonoBehaviour
{
	/// <summary>
	/// OnClick pairs MAP1 to MAP4 with the numbers 1 to 4 used by CheckMapSelected and the saved
	/// preference.
	/// </summary>
	public enum SelectMapBtn
	{
		MAP1,
		MAP2,
		MAP3,
		MAP4,
		BACK,
		NEXT,
	}
	
	
	/// <summary>
	/// Set per button in the Inspector; it picks the branch OnClick takes.
	/// </summary>
	[SerializeField] private SelectMapBtn btn;
	[SerializeField] private GameObject selectCar3d;
	[SerializeField] private GameObject selectCar;
	[SerializeField] private GameObject selectMap;
	[SerializeField] private GameObject selectRoad;
	[SerializeField] private TweenAlpha selectRoadAlpha;
	[SerializeField] private UISprite roadPicture;
	/// <summary>
	/// Rotation tweens per map; the selected map's set spins while the other sets are stopped and
	/// eased back to zero rotation.
	/// </summary>
	[SerializeField] private TweenRotation[] map1Rot;
	[SerializeField] private TweenRotation[] map2Rot;
	[SerializeField] private TweenRotation[] map3Rot;
	[SerializeField] private TweenRotation[] map4Rot;
	[SerializeField] private TweenPosition carDetail;
	[SerializeField] private TweenAlpha[] selectCarUI;
	[SerializeField] private SelectCarManager selectCarManager;
	[SerializeField] private UIButton nextButton;
	[SerializeField] private UILabel unlockText;
	[SerializeField] private UILabel bonusText;
	private SoundManager soundManager;
	
	
	// Use this for initialization
	void Start ()
	{
		// Highlights the saved map, or Define.DEFAULT_MAP_SELECTED when none is stored; every
		// button instance runs this, so each one reapplies the same highlight.
		CheckMapSelected(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED));
		// OnClick depends on this lookup, which expects a scene object named SoundManager.
		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
	}
	
	void OnClick ()
	{
		soundManager.ButtonSoundPlay();
		
		switch(btn)
		{
		case SelectMapBtn.MAP1:
			CheckMapSelected(1);
			// MAP1 has no car requirement, so it is always saved and both texts are hidden.
			PlayerPrefsEncryption.SetInt("000000x30",1);
			nextButton.isEnabled = true;
			unlockText.gameObject.SetActive(false);
			bonusText.gameObject.SetActive(false);
			
			break;
			
		case SelectMapBtn.MAP2:
			CheckMapSelected(2);
			// Maps 2 to 4 need 3, 5 and 7 cars. With 4 cars, MAP2 is saved and next is enabled,
			// while MAP3 is highlighted but not saved, so the preference keeps the earlier map.
			if(selectCarManager.CountCar() < 3)
			{
				nextButton.isEnabled = false;
				unlockText.gameObject.SetActive(true);
				unlockText.text = "Need 3 cars to unlock";
			}
			else
			{
				nextButton.isEnabled = true;
				unlockText.gameObject.SetActive(false);
				PlayerPrefsEncryption.SetInt("000000x30",2);
			}
			// The bonus text shows whether or not the map is unlocked.
			bonusText.gameObject.SetActive(true);
			bonusText.text = "Escape bonus 100";
			
			break;
			
		case SelectMapBtn.MAP3:
			CheckMapSelected(3);
			if(selectCarManager.CountCar() < 5)
			{
				nextButton.isEnabled = false;
				unlockText.gameObject.SetActive(true);
				unlockText.text = "Need 5 cars to unlock";
			}
			else
			{
				nextButton.isEnabled = true;
				unlockText.gameObject.SetActive(false);
				PlayerPrefsEncryption.SetInt("000000x30",3);
			}
			bonusText.gameObject.SetActive(true);
			bonusText.text = "Escape bonus 200";
			
			break;
			
		case SelectMapBtn.MAP4:
			CheckMapSelected(4);
			if(selectCarManager.CountCar() < 7)
			{
				nextButton.isEnabled = false;
				unlockText.gameObject.SetActive(true);
				unlockText.text = "Need 7 cars to unlock";
			}
			else
			{
				nextButton.isEnabled = true;
				unlockText.gameObject.SetActive(false);
				PlayerPrefsEncryption.SetInt("000000x30",4);
			}
			bonusText.gameObject.SetActive(true);
			bonusText.text = "Escape bonus 300";
			
			break;
			
		case SelectMapBtn.BACK:
			DoBack();
			break;
	
		case SelectMapBtn.NEXT:
			// backState is 3 while the road panel is active; DoBack sets it to 1.
			selectCarManager.backState = 3;
			selectRoad.SetActive(true);
			selectRoadAlpha.ResetToBeginning();
			selectRoadAlpha.Play();
			// The sprite name comes from the saved preference, not the last clicked map; a saved 2
			// gives picture_road_2.
			roadPicture.spriteName = "picture_road_" + PlayerPrefsEncryption.GetInt("000000x30",Define.DEFAULT_MAP_SELECTED);
			selectMap.SetActive(false);
			break;
		}
	}
	
	public void DoBack()
	{
		selectCarManager.backState = 1;
		selectCar3d.SetActive(true);
		selectCar.SetActive(true);
		carDetail.ResetToBeginning();
		carDetail.Play();
		
		// Only tweens on active objects are replayed, so hidden car UI is not faded in.
		foreach(TweenAlpha alpha in selectCarUI)
		{
			if(alpha.gameObject.activeSelf)
			{
				alpha.ResetToBeginning();
				alpha.Play();
			}
		}
		
		selectMap.SetActive(false);
	}
	
	private void CheckMapSelected(int mapSelected)
	{
		// A value outside 1 to 4 matches no case and leaves every tween unchanged.
		switch(mapSelected)
		{
		case 1:
			foreach(TweenRotation rot in map1Rot)
			{
				// The chosen map's tweens are only re-enabled, so they resume from their current
				// state.
				rot.enabled = true;
			}
			
			foreach(TweenRotation rot in map2Rot)
			{
				rot.enabled = false;
				// Disabling the tween freezes the object mid-spin, so iTween eases it back to zero
				// rotation over 0.5 seconds.
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			foreach(TweenRotation rot in map3Rot)
			{
				rot.enabled = false;
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			foreach(TweenRotation rot in map4Rot)
			{
				rot.enabled = false;
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			break;
			
		case 2:
			foreach(TweenRotation rot in map1Rot)
			{
				rot.enabled = false;
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			foreach(TweenRotation rot in map2Rot)
			{
				rot.enabled = true;
			}
			
			foreach(TweenRotation rot in map3Rot)
			{
				rot.enabled = false;
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			foreach(TweenRotation rot in map4Rot)
			{
				rot.enabled = false;
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			break;
			
		case 3:
			foreach(TweenRotation rot in map1Rot)
			{
				rot.enabled = false;
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			foreach(TweenRotation rot in map2Rot)
			{
				rot.enabled = false;
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			foreach(TweenRotation rot in map3Rot)
			{
				rot.enabled = true;
			}
			
			foreach(TweenRotation rot in map4Rot)
			{
				rot.enabled = false;
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			break;
			
		case 4:
			foreach(TweenRotation rot in map1Rot)
			{
				rot.enabled = false;
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			foreach(TweenRotation rot in map2Rot)
			{
				rot.enabled = false;
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			foreach(TweenRotation rot in map3Rot)
			{
				rot.enabled = false;
				iTween.RotateTo(rot.gameObject,Vector3.zero,0.5f);
			}
			
			foreach(TweenRotation rot in map4Rot)
			{
				rot.enabled = true;
			}
			
			
			break;
		}
		
	}
	
}
