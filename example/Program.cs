using System;
using System.Collections;
using UnityEngine;

// Starts a game in the mode given as the argument (ClassicMode, Bomb, DoubleCross or DailyMode),
// drops a few blocks and prints the board and the points after each drop.
public static class Program {

	public static void Main (string[] args) {
		GameController.GameMode mode = GameController.GameMode.ClassicMode;
		if (args.Length > 0) {
			mode = Enum.Parse<GameController.GameMode> (args [0]);
		}
		Board board = Scene.Build (mode);
		board.InitBoard (10, null);
		if (mode == GameController.GameMode.DailyMode) {
			board.RandomIces (0);
		}
		Print (board);

		// shape, shape index, column, row: the last one completes the bottom row and the right
		// column together.
		object[][] drops = {
			new object[] { new int[,] { { 1 }, { 1 }, { 1 }, { 1 }, { 1 } }, 0, 0, 9 },
			new object[] { new int[,] { { 1, 1, 1, 1, 1 } }, 1, 9, 0 },
			new object[] { new int[,] { { 1, 1, 1, 1 } }, 2, 9, 5 },
			new object[] { new int[,] { { 1 }, { 1 }, { 1 }, { 1 } }, 3, 5, 9 },
			new object[] { new int[,] { { 1 } }, 4, 9, 9 }
		};
		ArrayList listBlocks = GameController.instance.blockList.GetComponent<BlockList> ().listBlocks;
		foreach (object[] drop in drops) {
			listBlocks.Add (Block.CreateBlock ((int[,])drop [0], (int)drop [1], board.tilePrefab));
		}
		int score = 0;
		foreach (object[] drop in drops) {
			GameObject block = (GameObject)listBlocks [0];
			if (board.CheckGameOver () == null) {
				GameController.instance.GameOver (false);
				break;
			}
			int points = Scene.Drop (board, block, (int)drop [2], (int)drop [3]);
			if (points < 0) {
				Console.WriteLine ("The block doesn't fit at " + drop [2] + ", " + drop [3]);
				listBlocks.Remove (block);
				continue;
			}
			score += points;
			Console.WriteLine ("Dropped at " + drop [2] + ", " + drop [3] + ": " + points + " points, " + score + " in all");
			Print (board);
		}
	}

	// . an empty cell, # ice, * a bomb, else the tile's shape index.
	static void Print (Board board) {
		for (int j = 0; j < Board.matrixHeight; j++) {
			string line = "";
			for (int i = 0; i < Board.matrixWidth; i++) {
				GameObject tile = board.matrixFill [i, j];
				if (tile == null) {
					line += ". ";
				} else if (tile.tag == "TileIce") {
					line += "# ";
				} else if (tile.GetComponent<Tile> ().isHaveBomb) {
					line += "* ";
				} else {
					line += tile.GetComponent<Tile> ().shapeIndex + " ";
				}
			}
			Console.WriteLine (line);
		}
	}
}
