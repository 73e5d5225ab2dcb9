using UnityEngine;

public class WheelRotation : MonoBehaviour {

	private GameManager gameMamager;
	private	CarControl player;

	void Awake () {
		GameObject _gameMamager = GameObject.Find("GameManager");
		GameObject _player = GameObject.Find("Player");
		if (_gameMamager != null) {
			gameMamager = _gameMamager.GetComponent<GameManager>();
		} else {
			gameMamager = null;
		}
		if (_player != null) {
			player = _player.GetComponent<CarControl>();
		} else {
			player = null;
		}
	}

	// Update is called once per frame
	void Update () {
		if (gameMamager != null && player != null && gameMamager.gameState == GameState.PLAY) {
			transform.Rotate(player.speed * 20 * Time.deltaTime, 0, 0, Space.Self);
		}
	}
}
