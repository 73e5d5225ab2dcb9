/*
 * Spins a wheel about its local x axis at a rate proportional to the player's speed, only while
 * the game is in PLAY.
 */
using UnityEngine;

public class WheelRotation : MonoBehaviour {

	private GameManager gameManager;
	private	CarControl player;

	/// <summary>
	/// A missing GameManager or Player object leaves its reference null, and Update then does
	/// nothing.
	/// </summary>
	void Awake () {
		GameObject _gameManager = GameObject.Find("GameManager");
		GameObject _player = GameObject.Find("Player");
		if (_gameManager != null) {
			gameManager = _gameManager.GetComponent<GameManager>();
		} else {
			gameManager = null;
		}
		if (_player != null) {
			player = _player.GetComponent<CarControl>();
		} else {
			player = null;
		}
	}

	// Update is called once per frame
	void Update () {
		if (gameManager != null && player != null && gameManager.gameState == GameState.PLAY) {
			transform.Rotate(player.speed * 20 * Time.deltaTime, 0, 0, Space.Self);
		}
	}
}
