using UnityEngine;

public class Block : MonoBehaviour {

	// The tiles by [column, row], null where the shape is empty.
	public GameObject[,] matrix;
	public int shapeIndex;
	// The board cell under the top-left tile.
	public Vector2 topLeftIndex;

	// shape is 1 where there is a tile, by [column, row]. The tiles are one tile width apart, with
	// the top-left cell of the matrix at the block's position.
	public static GameObject CreateBlock (int[,] shape, int shapeIndex, GameObject tilePrefab) {
		GameObject go = new GameObject ("Block " + shapeIndex);
		Block block = go.AddComponent<Block> ();
		block.shapeIndex = shapeIndex;
		block.matrix = new GameObject[shape.GetLength (0), shape.GetLength (1)];
		for (int x = 0; x < shape.GetLength (0); x++) {
			for (int y = 0; y < shape.GetLength (1); y++) {
				if (shape [x, y] != 0) {
					GameObject tile = Instantiate (tilePrefab) as GameObject;
					tile.transform.parent = go.transform;
					tile.transform.localPosition = new Vector3 (x * Board.tileWidth, -y * Board.tileHeight);
					tile.transform.localScale = Vector3.one * Board.tileScale;
					tile.GetComponent<Tile> ().shapeIndex = shapeIndex;
					ThemeModeController.GetTileObject (tile, shapeIndex);
					block.matrix [x, y] = tile;
				}
			}
		}
		return go;
	}

	// The world rect of the top-left cell of the matrix, even where that cell is empty.
	public Rect getTopLeftTileRect () {
		Vector3 center = transform.position;
		return new Rect (center.x - Board.tileWidth / 2, center.y - Board.tileHeight / 2, Board.tileWidth, Board.tileHeight);
	}

	// One point a tile.
	public int getPointScrored () {
		int points = 0;
		foreach (GameObject tile in matrix) {
			if (tile != null) {
				points++;
			}
		}
		return points;
	}

	// Turned a quarter turn clockwise.
	public static GameObject[,] GetRotateBy90Matrix (GameObject[,] matrix) {
		int width = matrix.GetLength (0);
		int height = matrix.GetLength (1);
		GameObject[,] rotated = new GameObject[height, width];
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				rotated [height - 1 - y, x] = matrix [x, y];
			}
		}
		return rotated;
	}
}
