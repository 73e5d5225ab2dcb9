/*
 * The four game phases: intro, waiting, play and game over.
 */
using UnityEngine;

public enum GameState
{
	INTRO,
	WAITING,
	PLAY,
	GAMEOVER
};
