using UnityEngine;

public class GameController : MonoBehaviour {

	public enum GameMode {
		ClassicMode,
		Bomb,
		DoubleCross,
		DailyMode
	}

	// The mode of the game being played.
	public static GameMode gameMode = GameMode.ClassicMode;
	public static GameController instance;

	// Holds the BlockList of the blocks offered to the player.
	public GameObject blockList;
	// The bomb warning.
	public Canvas bombCanvas;
	public bool isGameOver;

	void Awake () {
		instance = this;
	}

	public void GameOver (bool isBombExploded) {
		isGameOver = true;
		Debug.Log (isBombExploded ? "Game over: the bomb exploded" : "Game over: no block fits");
	}
}
