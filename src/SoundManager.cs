using UnityEngine;

/// <summary>
/// Lives across scenes until the main menu button destroys it. Effects stay silent while the sound
/// setting "000000x11" is 0.
/// </summary>
public class SoundManager : MonoBehaviour {

	public GameObject BGM;
	public GameObject GameplayBGM;

	[SerializeField] private AudioSource buttonSound;
	[SerializeField] private AudioSource nitroSound;
	[SerializeField] private AudioSource collisionSound;

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	public void ButtonSoundPlay () {
		PlaySound(buttonSound);
	}

	public void NitroSoundPlay () {
		PlaySound(nitroSound);
	}

	public void CollisionSoundPlay () {
		PlaySound(collisionSound);
	}

	void PlaySound (AudioSource sound) {
		if (PlayerPrefsEncryption.GetInt("000000x11", Define.DEFAULT_SE) != 0) {
			sound.Play();
		}
	}
}
