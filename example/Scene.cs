using UnityEngine;

// The engine's part: builds the game's scene as the editor lays it out, and lets the player drop
// a block as the game's drag and drop does.
public static class Scene {

	public static Board Build (GameController.GameMode mode) {
		GameController gameController = new GameObject ("GameController").AddComponent<GameController> ();
		gameController.blockList = new GameObject ("BlockList");
		gameController.blockList.AddComponent<BlockList> ();
		gameController.bombCanvas = new GameObject ("Bomb Canvas").AddComponent<Canvas> ();
		gameController.bombCanvas.gameObject.AddComponent<BombWarning> ();
		new GameObject ("AudioManager").AddComponent<AudioManager> ();

		Board board = new GameObject ("Board").AddComponent<Board> ();
		board.rectBoardBgr = new GameObject ("Board Bgr").AddComponent<RectTransform> ();
		board.rectBoardBgr.rect = new Rect (-5, -5, 10, 10);
		board.testTile = new GameObject ("Test Tile");

		board.tilePrefab = new GameObject ("Tile");
		board.tilePrefab.AddComponent<Tile> ();
		board.tilePrefab.AddComponent<SpriteRenderer> ();
		board.tilePrefab.AddComponent<Rigidbody2D> ().simulated = false;

		board.tileIcePrefab = new GameObject ("Tile Ice");
		board.tileIcePrefab.AddComponent<Tile> ();
		board.tileIcePrefab.AddComponent<SpriteRenderer> ();
		board.tileIcePrefab.AddComponent<AudioSource> ().playOnAwake = false;
		board.tileIcePrefab.AddComponent<Rigidbody2D> ().simulated = false;
		GameObject iceTile = new GameObject ("Tile");
		iceTile.AddComponent<SpriteRenderer> ();
		iceTile.transform.parent = board.tileIcePrefab.transform;

		board.lineHozPrefab = new GameObject ("Line Hoz");
		board.lineHozPrefab.AddComponent<SpriteRenderer> ();
		board.lineVerPrefab = new GameObject ("Line Ver");
		board.lineVerPrefab.AddComponent<SpriteRenderer> ();

		GameController.gameMode = mode;
		return board;
	}

	// The player lets go of the block with its top-left tile over the cell [column, row]. Returns
	// the points, or -1 where the block doesn't fit there.
	public static int Drop (Board board, GameObject block, int column, int row) {
		block.transform.position = board.matrix [column, row].transform.position;
		block.GetComponent<Block> ().topLeftIndex = board.GetTopLeftIndexOfBlock (block);
		if (!board.CheckBlockIsValid (block, true)) {
			return -1;
		}
		board.PlaceSelectedBlockInPosition (block);
		int clearedPoints;
		int points = board.SetSelectedBlock (block, out clearedPoints);
		GameController.instance.blockList.GetComponent<BlockList> ().listBlocks.Remove (block);
		Object.Destroy (block);
		return points;
	}
}
