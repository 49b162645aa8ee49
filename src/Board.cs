/*
 * Runs the 10 by 10 grid of a block-placing puzzle. InitBoard builds a background tile for each
 * cell in matrix and an optional starting fill in matrixFill, where a null cell means empty; every
 * other method assumes InitBoard has already run. Placement checks test a block's shape at a
 * top-left index against matrixFill. PlaceSelectedBlockInPosition then moves the block's tiles
 * into their cells, and SetSelectedBlock scores the move through CheckFillRowsAndColumns, which
 * clears complete lines the block spans and publishes the animation length in waitTime. Both grids
 * are indexed [x, y], with x growing rightward and y downward on screen, so the "rows" here are
 * first-index lines that show as vertical strips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Board : MonoBehaviour {

	public static int matrixWidth = 10;
	public static int matrixHeight = 10;
	/// <summary>
	/// Replaced by GameController.gameMode in InitBoard; the inspector value holds only until then.
	/// </summary>
	public GameController.GameMode gameMode = GameController.GameMode.ClassicMode;
	/// <summary>
	/// Background cell objects, indexed [x, y] as InitBoard lays them out; they serve as position
	/// references for placed tiles and line markers.
	/// </summary>
	public GameObject[,] matrix;
    /// <summary>
    /// Placed tiles, with the same indexing as matrix; a null entry marks an empty cell, which is
    /// what every placement check tests.
    /// </summary>
    public GameObject[,] matrixFill;

    public float boardWidth;
    public float boardHeight;

    public RectTransform rectBoardBgr;
	private Bounds cameraBounds;

	/// <summary>
	/// Counts placements in Bomb mode; SetSelectedBlock places a bomb and resets it when it reaches
	/// 5, and Reset zeroes it.
	/// </summary>
	public int bombGenerateCount = 0;

	/// <summary>
	/// Cell size in board units, set by InitBoard to the background rect width divided by
	/// matrixWidth, with height set equal to width.
	/// </summary>
	public static float tileWidth;
	public static float tileHeight;

	public static float padding;

	public GameObject tilePrefab;
	public GameObject tileIcePrefab;
	public GameObject testTile;
	/// <summary>
	/// Background cells currently tinted by HighlightForSelectedBlock, kept so
	/// ClearHighlightedTiles can restore their theme look.
	/// </summary>
	public ArrayList highlightedTiles;

	AudioSource audioSourceFill1;
	AudioSource audioSourceFill2;

	public GameObject lineHozPrefab;
	public GameObject lineVerPrefab;

	/// <summary>
	/// Line markers currently shown, indexed by line; a null slot means that line has no marker.
	/// </summary>
	GameObject[] listLineVerFlag;
	GameObject[] listLineHozFlag;

	/// <summary>
	/// Scale that makes a tile prefab 93% of a cell wide, leaving a small gap between neighbouring
	/// tiles.
	/// </summary>
	public static float tileScale;
	/// <summary>
	/// Seconds per step of the clear animation: 0.7 divided by the grid's first dimension, which is
	/// 0.07 for a 10-wide grid.
	/// </summary>
	private float deltaTime;
	private GameObject particleIceExplosionPrefab;
	private bool haveIce;
	/// <summary>
	/// Set by CheckFillRowsAndColumns to the largest delay step times deltaTime, so other code can
	/// wait for the removal animations; it ends as 0 when nothing clears.
	/// </summary>
	public static float waitTime;
	private ParticleSystem particleSnowExplosionPrefab;
	private AudioClip clipWoodFall;

	// Use this for initialization
	protected virtual void Start () {
		audioSourceFill1 = gameObject.AddComponent<AudioSource> ();
		audioSourceFill1.playOnAwake = false;

		audioSourceFill2 = gameObject.AddComponent<AudioSource> ();
		audioSourceFill2.playOnAwake = false;
	}

	/// <summary>
	/// Sizes the board as a square of rectBoardBgr's width, then lays cells out from the top-left
	/// corner. Example: a 500-wide rect gives 50-unit cells, so cell [0,0] sits at (-225, 225) and
	/// cell [9,9] at (225, -225), relative to the background parent.
	/// </summary>
	public void InitBoard(float expectedBoardHeight, TileData[,] initMatrix) {
		gameMode = GameController.gameMode;
		listLineVerFlag = new GameObject[matrixWidth];
		listLineHozFlag = new GameObject[matrixHeight];

		Debug.Log("width height :" + Screen.width + " " + Screen.height);

		matrix = new GameObject[matrixWidth,matrixHeight];
		matrixFill = new GameObject[matrixWidth, matrixHeight];

		deltaTime = 0.7f / matrixFill.GetLength (0);

		highlightedTiles = new ArrayList();

        boardWidth = boardHeight = rectBoardBgr.rect.size.x;
        tileWidth = tileHeight = boardWidth / (matrixWidth*1f);
			
		// Ratio of cell size to the prefab's rendered width, shrunk by 0.93 to leave a gap.
		// Example: a 50-unit cell and a 1-unit-wide sprite give a scale of 50 and a tileScale of
		// 46.5.
		float scale = tileWidth / tilePrefab.GetComponent<Renderer>().bounds.size.x;
		tileScale = scale * 0.93f;

		// Background tiles live under their own child object, while fill tiles are direct children
		// of the board; CheckIsAllCleared scans only direct children, so it relies on this split.
		GameObject allTileBgrParent = new GameObject ("T Bgr Parent");
		allTileBgrParent.transform.SetParent (gameObject.transform);
		allTileBgrParent.transform.localPosition = rectBoardBgr.transform.localPosition;

		float currentY = boardHeight/2;

		for (int j = 0; j < matrixHeight; j++) {
			float currentX = -boardWidth/2;

			for (int i = 0; i < matrixWidth; i++) {
				// Centre of cell [i, j]: half a tile in from the running top-left corner.
				Vector3 pos = new Vector3 (currentX + tileWidth/2, currentY - tileHeight/2);

				GameObject go = Instantiate (tilePrefab) as GameObject;
				SpriteRenderer rend = go.GetComponent<SpriteRenderer> ();
				go.name = "Tile Bgr " + i + " - " + j;
				rend.sortingLayerName = "Board";
				ThemeModeController.GetTileBgrObject (go);
				go.transform.parent = allTileBgrParent.transform;
				go.transform.localPosition = pos;
				go.transform.localScale = Vector3.one * tileScale;

				matrix[i,j] = go;

				// The starting fill is applied only when its dimensions match the grid exactly. A
				// null or mismatched initMatrix leaves every cell empty, and a null entry leaves
				// just that cell empty.
				if (initMatrix != null && initMatrix.GetLength (0) == matrix.GetLength (0) && initMatrix.GetLength (1) == matrix.GetLength (1)) {
					TileData data = initMatrix [i, j];
					if (data != null) {
						go = Instantiate (tilePrefab) as GameObject;
						rend = go.GetComponent<SpriteRenderer> ();
						go.name = "Tile Fill " + i + " - " + j;
						// The "Tile" tag prefix marks a live fill tile for CheckIsAllCleared;
						// removal retags the tile "Destroyed".
						go.tag = "Tile" + data.shapeColorName;
						rend.sortingLayerName = "BoardFill";
						go.transform.parent = gameObject.transform;
						go.transform.localPosition = pos;
						go.transform.localScale = Vector3.one * tileScale;
						ThemeModeController.GetTileObject(go, data.shapeColorName);
						Tile tileScript = go.GetComponent<Tile> ();
						tileScript.AddDots (data.dotCount);
						tileScript.shapeIndex = data.shapeColorName;
						// Saved bomb counts are restored only in Bomb mode.
						if (GameController.gameMode == GameController.GameMode.Bomb) {
							tileScript.SetHaveBomb (data.bombCount, false);
						}

						matrixFill [i, j] = go;
					}
				}

				currentX += tileWidth;
			}

			currentY -= tileHeight;
		}
	}

	/// <summary>
	/// Places 17 ice tiles on random empty cells. Each grows from zero scale over 0.125 s,
	/// staggered by 0.09375 s, so the fifth tile (i = 4) starts at delayTime + 0.375 s.
	/// </summary>
	public void RandomIces(float delayTime) {
		
		// Loaded here and read later by RunParticleIceExplosion, so the ice explosion needs this
		// method to have run first.
		particleIceExplosionPrefab = Resources.Load<GameObject> ("Prefab/Particle System Ice Explosion");
		int NUM_TILE_ICE_APPEAR = 17;
		for (int i = 0; i < NUM_TILE_ICE_APPEAR; i++) {
			int tileIndexX = -1;
			int tileIndexY = -1;
			// Redraws until it lands on an empty cell, which excludes cells filled by earlier
			// iterations; the board needs at least 17 empty cells for the loop to end.
			do {
				tileIndexX = UnityEngine.Random.Range (0, matrixWidth);
				tileIndexY = UnityEngine.Random.Range (0, matrixHeight);
			} while(matrixFill [tileIndexX, tileIndexY] != null);
			GameObject go = Instantiate(tileIcePrefab) as GameObject;
			GameObject goTile = go.transform.Find ("Tile").gameObject;
			ThemeModeController.GetTileObject (goTile, 0);
			go.name = "Tile Ice " + tileIndexX + " - " + tileIndexY;
			go.tag = "TileIce";
			go.transform.parent = gameObject.transform;
			go.transform.localPosition = matrix[tileIndexX, tileIndexY].transform.localPosition;
			go.transform.localScale = Vector3.zero;
			// The sound hook fires when each tile's own delayed tween starts, not when this method
			// runs.
			iTween.ScaleTo (go, iTween.Hash ("scale", Vector3.one * tileScale, "time", 0.125f,
				"delay", delayTime + i * 0.09375f, "onstarttarget", gameObject,
				"onstart", "PlaySoundIceAppear", "onstartparams", go));

			// Ice occupies its cell, so placement checks treat that cell as filled and a line
			// containing ice can complete.
			matrixFill [tileIndexX, tileIndexY] = go;
		}
	}

	/// <summary>
	/// Called by iTween at the start of an ice tile's scale tween, with that tile as the argument;
	/// plays the AudioSource on the ice object itself.
	/// </summary>
	void PlaySoundIceAppear(GameObject obj) {
		bool isSoundOff = GameData.GetSharedGamedata ().isSoundOff;
		if (!isSoundOff) {
			obj.GetComponent<AudioSource>().Play ();
		}
	}
		
	/// <summary>
	/// Destroys every fill tile and empties the grid. Background cells and line markers are left as
	/// they are.
	/// </summary>
	public void Reset () {
		for (int i = 0; i < matrixFill.GetLength(0); i++) {
			for (int j = 0; j < matrixFill.GetLength(1); j++) {
				GameObject go = matrixFill [i, j];
				Destroy (go);
				matrixFill [i, j] = null;
			}
		}
		highlightedTiles.Clear ();
		bombGenerateCount = 0;
	}

	/// <summary>
	/// Reapplies the current theme to every background cell and fill tile; fill tiles refresh their
	/// dots first, then take the look for their stored shapeIndex.
	/// </summary>
	public void UpdateSkin() {
		// update BGR Tile Skin

		for (int i = 0; i < matrix.GetLength (0); i++) {
			for (int j = 0; j < matrix.GetLength (1); j++) {
				GameObject go = matrix [i, j];
				if (go) {
					ThemeModeController.GetTileBgrObject (go);
				}
			}
		}
        

		// update Fill Tile Skin
		for (int i = 0; i < matrixFill.GetLength (0); i++) {
			for (int j = 0; j < matrixFill.GetLength (1); j++) {
				GameObject go = matrixFill [i, j];
				if (go) {
					Tile tile = go.GetComponent<Tile> ();
                    tile.UpdateSkinDots();
					ThemeModeController.GetTileObject (go, tile.shapeIndex);
				}
			}
		}
	}

	/// <summary>
	/// Indices off the grid return false, so such a cell counts as occupied rather than empty.
	/// </summary>
	public bool CheckTileIsEmpty(int i, int j) {
		if (i >= 0 && i < matrixFill.GetLength(0) && j >= 0 && j < matrixFill.GetLength (1)) {
			return matrixFill [i, j] == null;
		}

		return false;
	}

	/// <summary>
	/// Moves a block's tile into cell [i, j]. It records the tile in matrixFill, reparents it to
	/// the board, puts it on the fill sorting layer and snaps it to the background cell's world
	/// position, then tweens it to tileScale over 0.2 s. Indices off the grid are ignored without
	/// error.
	/// </summary>
	public void SetTileSelected(GameObject tile, int i, int j) {
		if (i >= 0 && i < matrixFill.GetLength(0) && j >= 0 && j < matrixFill.GetLength (1)) {
			matrixFill [i, j] = tile;

			GameObject refTile = matrix [i, j];

			tile.transform.parent = transform;

			Tile tileScript = tile.GetComponent<Tile> ();
			tileScript.UpdateSortingLayerName ("BoardFill");
			tileScript.UpdateSortingOrder(0);
			tile.name = "Tile Fill "+ i + " - " + j;

			tile.transform.position = refTile.transform.position;
			// ClassicMode zeroes each tile's rotation on placement; other modes keep whatever
			// rotation the tile carries.
			if (gameMode == GameController.GameMode.ClassicMode) {
				tile.transform.rotation = Quaternion.Euler (Vector3.zero);
			}
			iTween.ScaleTo(tile, Vector3.one * tileScale, 0.2f);
		
		}
	}

	/// <summary>
	/// Converts the centre of the block's top-left tile into a grid index by measuring from the
	/// board's top-left corner and flooring by cell size. Example: with 50-unit cells and the
	/// corner at (-250, 250), a centre at (-170, 130) gives a delta of (80, -120), so x =
	/// floor(1.6) = 1 and y = floor(2.4) = 2. Results can fall outside 0..9; the placement checks
	/// reject those.
	/// </summary>
	public Vector2 GetTopLeftIndexOfBlock(GameObject block) {
		Block blockScript = (Block)block.GetComponent ("Block");
		Rect topLeftTileRect = blockScript.getTopLeftTileRect ();
		// testTile is moved to the sampled point; it plays no part in the returned index.
		testTile.transform.position = topLeftTileRect.center;
		Vector3 center = topLeftTileRect.center;
		GameObject topleft = matrix [0, 0];
		// Corner of cell [0,0]; tileWidth also serves for the vertical half, since cells are
		// square.
		Vector3 firstTileLeftTop = new Vector3 (topleft.transform.position.x - tileWidth / 2, topleft.transform.position.y + tileWidth / 2);
		Vector3 deltaPos = center - firstTileLeftTop;
		int x = Mathf.FloorToInt (deltaPos.x / tileWidth);
		int y = Mathf.FloorToInt (-deltaPos.y / tileHeight);

		return new Vector2 (x, y);
	}

	/// <summary>
	/// With highlight set, old tints are always cleared, and new ones are drawn only for a valid
	/// position, so an invalid drag leaves the board untinted.
	/// </summary>
	public bool CheckBlockIsValid(GameObject block, bool highlight) {
		bool valid = CheckBlockCanFillInBoard (block);
		if (highlight) {
			ClearHighlightedTiles ();
			if (valid) {
				HighlightForSelectedBlock (block);
			}
		}
		return valid;
	}

	/// <summary>
	/// Tries the int shape with every cell as its top-left and stops at the first fit. Inside this
	/// method the parameter hides the background field of the same name.
	/// </summary>
	public bool CheckMatrixCanFillInBoard(int[,] matrix) {
		for (int i = 0; i < matrixFill.GetLength(0); i++) {
			for (int j = 0; j < matrixFill.GetLength (1); j++) {
				if (CheckMatrixCanFillInBoardWithIndex (matrix, new Vector2 (i, j))) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Nonzero entries are occupied shape cells. The whole shape rectangle must fit on the grid,
	/// zeros included: a 3 by 2 shape at x = 8 fails because 8 + 3 - 1 = 10 lies past the last
	/// index, 9. The break leaves only the inner loop, but once a clash is found the result stays
	/// false.
	/// </summary>
	public bool CheckMatrixCanFillInBoardWithIndex(int[,] matrix, Vector2 topLeftIndex) {
		int x = (int)topLeftIndex.x;
		int y = (int)topLeftIndex.y;

		if (x < 0 || x >= matrixFill.GetLength (0) || y < 0 || y >= matrixFill.GetLength (1) ||
			x + matrix.GetLength (0) - 1 >= matrixFill.GetLength(0) ||
			y + matrix.GetLength (1) - 1 >= matrixFill.GetLength (1)) {
			return false;
		}
		bool matix_position_is_valid = true;
		for (x = 0; x < matrix.GetLength (0); x++) {
			for (y = 0; y < matrix.GetLength (1); y++) {
				int tileExist = matrix [x, y];
				if (tileExist != 0) {
					int tileX = (int)topLeftIndex.x + x;
					int tileY = (int)topLeftIndex.y + y;
					if (!CheckTileIsEmpty (tileX, tileY)) {
						matix_position_is_valid = false;
						break;
					}
						
				}
			}
		}

		return matix_position_is_valid;
	}

	/// <summary>
	/// Tests the block at the topLeftIndex stored on its Block component rather than computing one.
	/// </summary>
	public bool CheckBlockCanFillInBoard(GameObject block) {
		if (block == null) {
			return false;
		}
		return CheckBlockCanFillInBoardWithIndex (block, block.GetComponent<Block>().topLeftIndex);
	}

	public bool CheckBlockCanFillInBoardWithIndex(GameObject block, Vector2 topLeftIndex) {
		if (block == null) {
			return false;
		}
		Block blockScript = block.GetComponent<Block> ();
		return CheckBlockCanFillInBoardWithIndex (blockScript.matrix, topLeftIndex);
	}

	/// <summary>
	/// Same test as the int overload, with non-null GameObjects marking occupied shape cells;
	/// CheckGameOver calls it directly with rotated shapes.
	/// </summary>
	public bool CheckBlockCanFillInBoardWithIndex(GameObject[,] blockMatrix, Vector2 topLeftIndex) {
		int x = (int)topLeftIndex.x;
		int y = (int)topLeftIndex.y;


		if (x < 0 || x >= matrixFill.GetLength (0) || y < 0 || y >= matrixFill.GetLength (1) ||
            x + blockMatrix.GetLength (0) - 1 >= matrixFill.GetLength(0) ||
			y + blockMatrix.GetLength (1) - 1 >= matrixFill.GetLength (1)) {
			return false;
		}
		bool matix_position_is_valid = true;
		for (x = 0; x < blockMatrix.GetLength (0); x++) {
			for (y = 0; y < blockMatrix.GetLength (1); y++) {
				GameObject tileExist = blockMatrix [x, y];
				if (tileExist) {
					int tileX = (int)topLeftIndex.x + x;
					int tileY = (int)topLeftIndex.y + y;
					if (!CheckTileIsEmpty (tileX, tileY)) {
						matix_position_is_valid = false;
						break;
					}
				}
			}
		}

		return matix_position_is_valid;
	}

	/// <summary>
	/// Does no fit check of its own and expects a position already confirmed, such as by
	/// CheckBlockCanFillInBoard. Clearing highlights first restores the background cells that are
	/// about to be covered.
	/// </summary>
	public void PlaceSelectedBlockInPosition(GameObject block) {
		ClearHighlightedTiles ();
		Block blockScript = block.GetComponent<Block> ();
		Vector2 topLeftIndex = blockScript.topLeftIndex;
		for (int x = 0; x < blockScript.matrix.GetLength (0); x++) {
			for (int y = 0; y < blockScript.matrix.GetLength (1); y++) {
				GameObject tileExist = blockScript.matrix [x, y];
				if (tileExist) {
					int tileX = (int)topLeftIndex.x + x;
					int tileY = (int)topLeftIndex.y + y;
					SetTileSelected (tileExist, tileX, tileY);
					tileExist.tag = "Tile" + blockScript.shapeIndex;
				}
			}
		}
	}

	/// <summary>
	/// Scores a placed block: its own points plus whatever CheckFillRowsAndColumns awards, with the
	/// line-clear part also returned through clearedPoints. Line detection reads matrixFill, so the
	/// block's tiles must already be placed. "DecreaseBombCount" is posted on every call, in every
	/// mode.
	/// </summary>
	public int SetSelectedBlock(GameObject block, out int clearedPoints) {
		int point = 0;
		clearedPoints = 0;

		Block blockScript = block.GetComponent<Block> ();
		point += blockScript.getPointScrored ();

		clearedPoints = CheckFillRowsAndColumns (block);
		point += clearedPoints;
		NotificationCenter.DefaultCenter.PostNotification (this, "DecreaseBombCount");

		if (this.gameMode == GameController.GameMode.Bomb) {
			bombGenerateCount++;
			// In Bomb mode, every fifth placement marks a random filled tile that has no bomb yet.
			// Where there is no such tile, none is marked that time.
			if (bombGenerateCount == 5) {
				bombGenerateCount = 0;
				GameObject tile = RandomOneFilledTile ();
				if (tile != null) {
					Tile tileScript = tile.GetComponent<Tile> ();
					tileScript.SetHaveBomb ();
				}
			}
		}
			
		return point;
	}

	/// <summary>
	/// Returns null where no filled tile is without a bomb.
	/// </summary>
	public GameObject RandomOneFilledTile() {
		int randomX = 0;
		int randomY = 0;
		GameObject go = null;
		bool haveTileWithoutBomb = false;
		// This first pass proves at least one candidate exists, so the random retry loop below has
		// a cell to find.
		foreach (GameObject tile in matrixFill) {
			if (tile && !tile.GetComponent<Tile> ().isHaveBomb) {
				haveTileWithoutBomb = true;
			}
		}
		if (!haveTileWithoutBomb) {
			return null;
		}
		// Redraws until it hits a filled tile without a bomb; empty cells and bomb tiles are both
		// rejected.
		do {
			randomX = UnityEngine.Random.Range (0, matrixFill.GetLength (0));
			randomY = UnityEngine.Random.Range (0, matrixFill.GetLength (1));
			go = matrixFill [randomX, randomY];
			if (go && go.GetComponent<Tile> ().isHaveBomb) {
				go = null;
			}
		} while(go == null);
		return go;
	}

	/// <summary>
	/// Returns the first block in the block list that fits anywhere on the board, or null when none
	/// does; null slots in the list are skipped. In ClassicMode each cell is tried with four
	/// orientations, rotating the shape by 90 degrees between tries and starting again from the
	/// block's own shape at the next cell. Other modes test only the block's current shape.
	/// </summary>
	public GameObject CheckGameOver() {
		ArrayList listBlocks = GameController.instance.blockList.GetComponent<BlockList> ().listBlocks;
		foreach (GameObject block in listBlocks) {
			if (block) {
				for (int i = 0; i < matrixFill.GetLength (0); i++) {
					for (int j = 0; j < matrixFill.GetLength(1); j++) {
						if (GameController.gameMode == GameController.GameMode.ClassicMode) {
							GameObject[,] blockMatrix = block.GetComponent <Block>().matrix;
							for (int k = 0; k <= 3; k++) {
								if (CheckBlockCanFillInBoardWithIndex (blockMatrix, new Vector2 (i, j))) {
									return block;
								}
								blockMatrix = Block.GetRotateBy90Matrix (blockMatrix);
							}
						} else {
							if (CheckBlockCanFillInBoardWithIndex (block, new Vector2 (i, j))) {
								return block;
							}
						}
					}
				}
			}
		}
		return null;
	}
		
	/// <summary>
	/// Finds complete lines among those the placed block spans, starts their removal animations,
	/// empties their cells and returns the points from CalculatePointsAndPlaySound. Each removed
	/// tile adds its dot count plus one to totalNumberDot, so a line of ten dotless tiles adds 10.
	/// </summary>
	public int CheckFillRowsAndColumns(GameObject block) {
		haveIce = false;
		waitTime = 0;

		int points = 0;
		int totalNumberDot = 0;
		int totalBombCounter = 0;

		int[] rows = CheckBlockFillAnyRows (block);
		int[] cols = CheckBlockFillAnyColumns (block);

		Block blockScript = block.GetComponent<Block> ();

		Vector2 topLeftIndex = blockScript.topLeftIndex;

		bool haveBomb = false;

		// In DoubleCross, at least one complete line in each direction clears every filled tile on
		// the board, all with delay order 7; waitTime becomes 7 * deltaTime, which is 0.49 s for a
		// 10-wide grid.
		if (gameMode == GameController.GameMode.DoubleCross) {
			if (rows.Length > 0 && cols.Length > 0) {
                for (int i = 0; i < matrixFill.GetLength(0); i++)
                {
                    for (int j = 0; j < matrixFill.GetLength(1); j++)
                    {
                        GameObject tile = matrixFill[i, j];
                        if (tile == null)
                        {
                            continue;
                        }
                        Tile tileScript = tile.GetComponent<Tile>();
                        totalBombCounter += tileScript.bombCount;

                        totalNumberDot += tileScript.myNumDots + 1;
                        // RunRemoveTileEffect reads the tile from matrixFill, so the cell is
                        // nulled only after this call.
                        RunRemoveTileEffect(i, j, 7);
                        waitTime = 7 * deltaTime;
                        matrixFill[i, j] = null;
                    }
                }
                points += CalculatePointsAndPlaySound(rows.Length, cols.Length, totalNumberDot, totalBombCounter);

                return points;
			} 
		}

		int longestWaitTime = 0;
		foreach (int rowX in rows) {
			int blockTopIndexY = (int)topLeftIndex.y;

			for (int j = 0; j < matrixFill.GetLength(1); j++) {
				GameObject tile = matrixFill [rowX, j];
				// Every cell of a complete line is filled, so tile is non-null here.
				if (tile.tag == "TileIce") {
					haveIce = true;
				}

				// Distance along the line from the block's top-left index. Example: with the
				// block's top at y = 3, the tile at j = 0 gets order 3 and a removal step count of
				// 4, while the tile at j = 3 gets order 0.
				int WaitDelayOrder = 0;
				if (j >= blockTopIndexY) {
					WaitDelayOrder = j - blockTopIndexY;
				} else {
					WaitDelayOrder = blockTopIndexY - j;
				}

				Tile tileScript = tile.GetComponent<Tile> ();
				if (tileScript.isHaveBomb) {
					haveBomb = true;
				}
				totalBombCounter += tileScript.bombCount;

				// Row tiles are always counted; the column pass skips tiles already marked
				// removed, so a crossing cell counts once.
				totalNumberDot += tileScript.myNumDots + 1;
				// Without WOOD_FALL, tiles shrink away with a duration that grows with distance;
				// with it, RunRemoveTileEffect2 knocks them off with physics.
				if (!VersionConfig.WOOD_FALL) {
					RunRemoveTileEffect(rowX, j, WaitDelayOrder + 1);
				} else {
					RunRemoveTileEffect2(rowX, j, j, false);
				}

				if  (WaitDelayOrder + 1 > longestWaitTime) {
					longestWaitTime = WaitDelayOrder + 1;
				}
			}
		}

		foreach (int colY in cols) {
			int blockTopIndexX = (int)topLeftIndex.x;

			for (int i = 0; i < matrixFill.GetLength(0); i++) {
				GameObject tile = matrixFill [i, colY];
				if (tile.tag == "TileIce") {
					haveIce = true;
				}

				int WaitDelayOrder = 0;
				if (i >= blockTopIndexX) {
					WaitDelayOrder = i - blockTopIndexX;
				} else {
					WaitDelayOrder = blockTopIndexX - i;
				}

				Tile tileScript = tile.GetComponent<Tile> ();
				if (tileScript.isHaveBomb) {
					haveBomb = true;
				}

				// A cell shared with a cleared row was counted there, and marked removed.
				if (!tileScript.isRemoved) {
					totalBombCounter += tileScript.bombCount;

					totalNumberDot += tileScript.myNumDots + 1;
				}

				if (!VersionConfig.WOOD_FALL) {
					RunRemoveTileEffect(i, colY, WaitDelayOrder + 1);
				} else {
					RunRemoveTileEffect2(i, colY, i, true);
				}

				// Column cells are emptied at once, while row cells wait for the loop below.
				matrixFill [i, colY] = null;

				if  (WaitDelayOrder + 1 > longestWaitTime) {
					longestWaitTime = WaitDelayOrder + 1;
				}
			}
		}

		// Tiles in completed rows are nulled only after the column pass. This keeps cells shared
		// by a row and a column readable while the columns are processed.
		foreach (int rowX in rows) {
			for (int j = 0; j < matrixFill.GetLength(1); j++) {
				matrixFill [rowX, j] = null;
			}
		}

		if (haveBomb) {
			AudioManager.PlaySound (AudioManager.Instance ().bombCancel);
		}

		points += CalculatePointsAndPlaySound (rows.Length, cols.Length, totalNumberDot, totalBombCounter);

		// Example: a farthest tile of order 6 gives a longestWaitTime of 7 and a waitTime of 0.49
		// s.
		waitTime = longestWaitTime * deltaTime;
		return points;
	}

	void RandomClipWoodFallen() {
		// Picks one of AudioManager's wood-fall clips at random into clipWoodFall, which
		// PlayFillLineSoundWithNumLines then plays.
		int i = UnityEngine.Random.Range (0, AudioManager.Instance().woodFallen.Length);
		clipWoodFall = AudioManager.Instance().woodFallen [i];
	}

    /// <summary>
    /// Copies of the lines last passed to AddSmileFacesToRowsAndCols, read by
    /// RemoveSmileFacesInRowsAndCols; both are empty until the first call.
    /// </summary>
    private int[] clearedRows = new int[0];
    private int[] clearedCols = new int[0];

	/// <summary>
	/// Shrinks a tile to zero with a bounce ease over delayOrder * 0.5 / 10 seconds, so order 4
	/// takes 0.2 s; TileScaleToComplete then destroys it. The tile is tagged "Destroyed" and marked
	/// removed at once, which drops it from CheckIsAllCleared and from the column pass's scoring.
	/// </summary>
	private void RunRemoveTileEffect(int i, int j, int delayOrder) {
		GameObject tile = matrixFill [i, j];
		iTween.Stop (tile);
		if (tile == null) {
			return;
		}

		Hashtable param = new Hashtable ();
		param.Add ("i", i);
		param.Add ("j", j);
		param.Add ("Tile", tile);

		Tile tileScript = tile.GetComponent<Tile> ();
		tile.tag = "Destroyed";
		tileScript.SetRemoved ();
		iTween.ScaleTo (tile, iTween.Hash("scale", Vector3.zero, "time", delayOrder*0.5f/matrixFill.GetLength(0),
			"onComplete", "TileScaleToComplete", "onCompleteParams", param, "onCompleteTarget", gameObject,
			"easeType", iTween.EaseType.easeInOutBounce));
	}

	/// <summary>
	/// Skips empty cells and tiles already removed, so a tile where a row meets a column is
	/// launched only once. Enabling its Rigidbody2D and pushing it up with a random sideways force
	/// and spin throws it off the board. After 0.3 s it shrinks to 60% over 0.5 s and, unless it
	/// holds a bomb, fades out from 0.5 s and is destroyed by TileScaleToComplete.
	/// </summary>
	private void RunRemoveTileEffect2(int i, int j, int delayOrder, bool isRow) {
		GameObject tile = matrixFill [i, j];
		if (tile == null) {
			return;
		}
		Tile tileScript = tile.GetComponent<Tile> ();
		if (tileScript.isRemoved) {
			return;
		}
		iTween.Stop (tile);

		tileScript.SetRemoved ();
		// Order 99 + i * 10 + j gives each cell of a 10 by 10 grid its own value from 99 to 198,
		// so falling tiles draw above the board in a fixed stacking.
		tileScript.UpdateSortingOrder (99 + i * 10 + j);
		tile.transform.localScale = Vector3.one * tileScale;

		Hashtable param = new Hashtable ();
		param.Add ("i", i);
		param.Add ("j", j);
		param.Add ("Tile", tile);

		tile.transform.localScale = Vector3.one * tileScale;

		Rigidbody2D rg = tile.GetComponent<Rigidbody2D> ();
		// The simulated flag keeps a tile that is already flying from being pushed again.
		if (!rg.simulated) {
			rg.simulated = true;
			rg.AddForce (new Vector2 (UnityEngine.Random.Range (-100, 100), UnityEngine.Random.Range(300, 400))*12f);
			rg.AddTorque (UnityEngine.Random.Range (80f, 100f));

			// The ice tag is read here, before the tile is retagged "Destroyed" at the end of this
			// method.
			if (gameMode == GameController.GameMode.DailyMode && tile.tag == "TileIce") {
				StartCoroutine (RunParticleIceExplosion(tile, 0.2f));
			}

			iTween.ScaleTo (tile, iTween.Hash("scale", tile.transform.localScale*0.6f,
				"delay", 0.3f, "time", 0.5));

			if (!tileScript.isHaveBomb) {
				iTween.FadeTo (tile, iTween.Hash ("alpha", 0, "delay", 0.5f, "time", 0.5f,
					"onComplete", "TileScaleToComplete", "onCompleteParams", param,
					"onCompleteTarget", gameObject));
			}

		}

		tile.tag = "Destroyed";
	}

	/// <summary>
	/// After the delay, plays the ice-break sound and spawns the explosion as a child of the tile,
	/// at its centre. With WOOD_FALL the tile keeps falling but its sprite and first child are
	/// hidden; otherwise the tile is destroyed.
	/// </summary>
	IEnumerator RunParticleIceExplosion(GameObject tile, float delayTime) {
		yield return new WaitForSeconds (delayTime);
		AudioManager.PlaySound (AudioManager.Instance ().iceBroken);
        GameObject particle = Instantiate(particleIceExplosionPrefab) as GameObject;
		particle.transform.SetParent (tile.transform);
		particle.transform.localPosition = Vector3.zero;
        if (VersionConfig.WOOD_FALL)
        {
            tile.GetComponent<SpriteRenderer>().sprite = null;
            tile.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            Destroy(tile);
        }
    }

	public int[] CheckBlockFillAnyRows2(GameObject block, out int[] rowsBlock) {
		List<int> rowsFilled = new List <int>();
		List<int> rowsInBlock = new List <int>();

		Block blockScript = block.GetComponent<Block> ();

		Vector2 topLeftIndex = blockScript.topLeftIndex;

		for (int i = 0; i < blockScript.matrix.GetLength (0); i++) {
			bool fillAny = true;
			int rowX = (int)topLeftIndex.x + i;
			for (int j = 0; j < matrixFill.GetLength (1); j++) {
				int rowIndexBlock = j - (int)topLeftIndex.y;
				if (CheckTileIsEmpty (rowX, j) && 
					(rowIndexBlock < 0 || rowIndexBlock >= blockScript.matrix.GetLength(1) ||
						blockScript.matrix [i, rowIndexBlock] == null)) 
				{
					fillAny = false;
					break;
				}
			}

			if (fillAny) {
				rowsFilled.Add (rowX);
				rowsInBlock.Add (i);
			}
		}

		rowsBlock = rowsInBlock.ToArray ();
		return rowsFilled.ToArray ();
	}

	/// <summary>
	/// Same prediction for second-index lines: colsFilled receives board indices and colsBlock the
	/// matching block-local second index.
	/// </summary>
	public int[] CheckBlockFillAnyColumns2(GameObject block, out int[] colsBlock) {
		List<int> colsFilled = new List <int>();
		List<int> colsInBlock = new List <int>();

		Block blockScript = block.GetComponent<Block> ();

		Vector2 topLeftIndex = blockScript.topLeftIndex;

		for (int j = 0; j < blockScript.matrix.GetLength (1); j++) {
			bool fillAny = true;
			int colY = (int)topLeftIndex.y + j;

			for (int i = 0; i < matrixFill.GetLength (0); i++) {
				int colIndexBlock = i - (int)topLeftIndex.x;
				if (CheckTileIsEmpty (i, colY) && 
					(colIndexBlock < 0 || colIndexBlock >= blockScript.matrix.GetLength(0) ||
						blockScript.matrix [colIndexBlock, j] == null)) 
				{
					fillAny = false;
					break;
				}
			}

			if (fillAny) {
				colsFilled.Add (colY);
				colsInBlock.Add (j);
			}
		}

		colsBlock = colsInBlock.ToArray ();
		return colsFilled.ToArray ();
	}

	/// <summary>
	/// Checks only the first-index lines the block spans and reads matrixFill alone, so it sees a
	/// line as complete only after the block's tiles are placed. CheckTileIsEmpty treats off-grid
	/// cells as occupied, so the block is expected to lie on the grid.
	/// </summary>
	public int[] CheckBlockFillAnyRows(GameObject block) {
		List<int> rowsFilled = new List <int>();

		Block blockScript = block.GetComponent<Block> ();

		Vector2 topLeftIndex = blockScript.topLeftIndex;

		for (int i = 0; i < blockScript.matrix.GetLength (0); i++) {
			bool fillAny = true;
			int rowX = (int)topLeftIndex.x + i;
			for (int j = 0; j < matrixFill.GetLength (1); j++) {

				if (CheckTileIsEmpty (rowX, j)) 
				{
					fillAny = false;
					break;
				}
			}

			if (fillAny) {
				rowsFilled.Add (rowX);
			}
		}

		return rowsFilled.ToArray ();
	}

	/// <summary>
	/// Second-index counterpart of CheckBlockFillAnyRows, with the same rules.
	/// </summary>
	public int[] CheckBlockFillAnyColumns(GameObject block) {
		List<int> colsFilled = new List <int>();

		Block blockScript = block.GetComponent<Block> ();

		Vector2 topLeftIndex = blockScript.topLeftIndex;

		for (int j = 0; j < blockScript.matrix.GetLength (1); j++) {
			bool fillAny = true;
			int colY = (int)topLeftIndex.y + j;

			for (int i = 0; i < matrixFill.GetLength (0); i++) {
				if (CheckTileIsEmpty (i, colY)) 
				{
					fillAny = false;
					break;
				}
			}

			if (fillAny) {
				colsFilled.Add (colY);
			}
		}

		return colsFilled.ToArray ();
	}

	/// <summary>
	/// DoubleCross pays 10 plus a multiplier, set by the mix of row and column counts, times
	/// totalNumDots; bomb counts add nothing there. Example: one complete line of ten dotless tiles
	/// gives 10 + 25 * 10 = 260. Other modes pay by total lines (0, 10, 30, 60, 100, 150, then 210
	/// for six or more) plus 10 per bomb count, so two lines with bomb counts adding to 3 give 30 +
	/// 30 = 60.
	/// </summary>
	private int CalculatePointsAndPlaySound(int numRows, int numCols, int totalNumDots, int totalBombCounter) {
		int point = 0;

		int numLines = numRows + numCols;

		if (gameMode == GameController.GameMode.DoubleCross) {
			// Clearing nothing still pays 10 in DoubleCross, against 0 elsewhere. Combinations not
			// listed, including any count above 4 in one direction, take the final branch.
			if (numCols + numRows == 0) {
				point += 10;
			} else if ((numCols == 0 && numRows == 1) || (numCols == 1 && numRows == 0)) {
				point += 10 + 25 * totalNumDots;
			} else if ((numCols == 0 && numRows == 2) || (numCols == 2 && numRows == 0)) {
				point += 10 + 75 * totalNumDots;
			} else if ((numCols == 0 && numRows == 3) || (numCols == 3 && numRows == 0) || (numCols == 1 && numRows == 1)) {
				point += 10 + 125 * totalNumDots;
			} else if ((numCols == 2 && numRows == 1) || (numCols == 1 && numRows == 2)) {
				point += 10 + 200 * totalNumDots;
			} else if ((numCols == 0 && numRows == 4) || (numCols == 4 && numRows == 0) || (numCols == 2 && numRows == 2)) {
				point += 10 + 250 * totalNumDots;
			} else if ((numCols == 1 && numRows == 3) || (numCols == 3 && numRows == 1)) {
				point += 10 + 375 * totalNumDots;
			} else if ((numCols == 2 && numRows == 3) || (numCols == 3 && numRows == 2)) {
				point += 10 + 500 * totalNumDots;
			} else if ((numCols == 1 && numRows == 4) || (numCols == 4 && numRows == 1)) {
				point += 10 + 625 * totalNumDots;
			} else { // numCols == 4 && numRows == 4
				point += 10 + 1250 * totalNumDots;
			}
		} else {
			switch (numLines)
			{
			case 0: 
				point = 0; 
				break;
			case 1: 
				point = 10; 
				break;
			case 2: 
				point = 30; 
				break;
			case 3: 
				point = 60; 
				break;
			case 4: 
				point = 100; 
				break;
			case 5: 
				point = 150; 
				break;
			default:
				point = 210; 
				break;
			}
			point += totalBombCounter * 10;
		}

		// The sound is chosen from the total line count in every mode.
		PlayFillLineSoundWithNumLines (numLines);

		return point;
	}

	/// <summary>
	/// Plays nothing when sound is off or no line cleared. The line count picks a clip tier: 1, 2,
	/// then 3 or more. With WOOD_FALL the count is first lowered by one, so a single line plays no
	/// collapse clip and three lines use the two-line tier.
	/// </summary>
	private void PlayFillLineSoundWithNumLines(int numLines) {
		bool isSoundOff = GameData.GetSharedGamedata ().isSoundOff;
		if (isSoundOff) {
			return;
		}
		if (numLines <= 0) {
			return;
		}
		AudioClip[] clips1 = null;
		AudioClip[] clips2 = null;

        int formatNumLines = numLines;
        if (VersionConfig.WOOD_FALL)
        {
            formatNumLines--;
        }
		switch (formatNumLines) {
		case 0:
			break;
		case 1:
			clips1 = AudioManager.Instance ().collapseLevel1_1;
			clips2 = AudioManager.Instance ().collapseLevel1_2;
			break;
		case 2:
			clips1 = AudioManager.Instance ().collapseLevel2_1;
			clips2 = AudioManager.Instance ().collapseLevel2_2;
			break; 
		default:
			clips1 = AudioManager.Instance ().collapseLevel3_1;
			clips2 = AudioManager.Instance ().collapseLevel3_2;
			break;
		}

		// Clips from the second set play only without WOOD_FALL.
		if (clips2 != null && !VersionConfig.WOOD_FALL) {
			AudioClip clip2 = clips2 [UnityEngine.Random.Range (0, clips2.Length)];
			// The two sources let both tier clips sound at once.
			audioSourceFill2.PlayOneShot (clip2);
		}

        // Clips from the first set play in every case except DailyMode without WOOD_FALL.
        if ((gameMode != GameController.GameMode.DailyMode) || VersionConfig.WOOD_FALL)
        {
            if (clips1 != null)
            {
                AudioClip clip1 = clips1[UnityEngine.Random.Range(0, clips1.Length)];
                audioSourceFill1.PlayOneShot(clip1);
            }
        }

        // With WOOD_FALL, a random wood-fall clip follows every call that gets this far.
        if (VersionConfig.WOOD_FALL)
        {
            RandomClipWoodFallen();
            audioSourceFill2.PlayOneShot(clipWoodFall);
        }
    }

	/// <summary>
	/// iTween completion callback for removal tweens; destroys the tile passed in the parameter
	/// table.
	/// </summary>
	private void TileScaleToComplete(Hashtable param) {
		GameObject tile = (GameObject) param["Tile"];

		Destroy (tile);
	}

	/// <summary>
	/// Tints the background cells under the block's non-null tiles at its stored topLeftIndex. Each
	/// cell takes the block tile's sprite and a lighter version of the first such tile's colour,
	/// and is recorded for ClearHighlightedTiles. Off-grid cells are skipped, so a block that
	/// overhangs the edge tints only its on-grid part. It adds without clearing, so callers clear
	/// first, as CheckBlockIsValid does.
	/// </summary>
	public void HighlightForSelectedBlock(GameObject block) {
		Block blockScript = block.GetComponent<Block> ();
		Vector2 topLeftIndex = blockScript.topLeftIndex;
		Color highlightColor = Color.white;
		bool lighter = false;
		for (int x = 0; x < blockScript.matrix.GetLength (0); x++) {
			for (int y = 0; y < blockScript.matrix.GetLength (1); y++) {
				GameObject tileExist = blockScript.matrix [x, y];
				if (tileExist != null) {
					int tileX = (int)topLeftIndex.x + x;
					int tileY = (int)topLeftIndex.y + y;
					if (tileX >= 0 && tileX < matrix.GetLength (0) && tileY >= 0 && tileY < matrix.GetLength (1)) {
						GameObject tmp = matrix [tileX, tileY];
						SpriteRenderer tmpRend = tmp.GetComponent<SpriteRenderer> ();
						SpriteRenderer blockTileRenderer = blockScript.matrix [x, y].GetComponent<SpriteRenderer> ();
						if (!lighter) {
							highlightColor = Utilities.getLighterColor (blockTileRenderer.color);
							lighter = true;
						}
						tmpRend.color = highlightColor;
						tmpRend.sprite = blockTileRenderer.sprite;
						highlightedTiles.Add (tmp);
					}
				}
			}
		}

	}

	/// <summary>
	/// Restores each tinted cell's theme look through ThemeModeController, then forgets them.
	/// </summary>
	public void ClearHighlightedTiles() {
		foreach (GameObject go in highlightedTiles) {
			ThemeModeController.GetTileBgrObject (go);
			
		}
		highlightedTiles.Clear ();
	}

	/// <summary>
	/// Plays the explosion, hides the bomb canvas and shakes the board by one unit for 1.5 s;
	/// GameOverByBombExplode runs when the shake completes.
	/// </summary>
	public void Explose() {
		AudioManager.PlaySound (AudioManager.Instance ().bombExploded);
		GameController.instance.bombCanvas.gameObject.SetActive (false);
		iTween.ShakePosition (this.gameObject, iTween.Hash ("amount", new Vector3 (1, 1), "time", 1.5f, 
			"onComplete", "GameOverByBombExplode", "onCompleteTarget", this.gameObject));
	}

	public void GameOverByBombExplode() {
		GameController.instance.GameOver (true);
	}

	void Update() {
		
	}

	/// <summary>
	/// Copies the line indices so RemoveSmileFacesInRowsAndCols can undo them later without
	/// arguments, then calls AddSmileFace on each non-null tile in those lines. A tile where a row
	/// meets a column gets one call from each pass.
	/// </summary>
	public void AddSmileFacesToRowsAndCols(int[] rows, int[] cols) {
		clearedRows = new int[rows.Length];
		Array.Copy (rows, clearedRows, rows.Length);
		foreach (int rowX in rows) {
			for (int j = 0; j < matrixFill.GetLength(1); j++) {
				GameObject tile = matrixFill [rowX, j];
				if (tile == null) {
					continue;
				}

				Tile tileScript = tile.GetComponent<Tile> ();
				tileScript.AddSmileFace ();
			}
		}

		clearedCols = new int[cols.Length];
		Array.Copy (cols, clearedCols, cols.Length);
		foreach (int colY in cols) {
			
			for (int i = 0; i < matrixFill.GetLength (0); i++) {
				GameObject tile = matrixFill [i, colY];
				if (tile == null) {
					continue;
				}

				Tile tileScript = tile.GetComponent<Tile> ();
				tileScript.AddSmileFace ();
			}
		}
	}

	/// <summary>
	/// Undoes the last AddSmileFacesToRowsAndCols on whatever tiles now sit in those lines; empty
	/// cells are skipped.
	/// </summary>
	public void RemoveSmileFacesInRowsAndCols() {
		foreach (int rowX in clearedRows) {
			for (int j = 0; j < matrixFill.GetLength(1); j++) {
				GameObject tile = matrixFill [rowX, j];
				if (tile == null) {
					continue;
				}

				Tile tileScript = tile.GetComponent<Tile> ();
				tileScript.RemoveSmileFace ();
			}
		}

		foreach (int colY in clearedCols) {

			for (int i = 0; i < matrixFill.GetLength (0); i++) {
				GameObject tile = matrixFill [i, colY];
				if (tile == null) {
					continue;
				}

				Tile tileScript = tile.GetComponent<Tile> ();
				tileScript.RemoveSmileFace ();
			}
		}
	}

	/// <summary>
	/// Syncs the line markers with the given sets. A first-index line in rows gets a vertical
	/// marker, a second-index line in cols gets a horizontal one, and a marker whose line is no
	/// longer listed fades out. Markers already shown are kept, so repeated calls with the same
	/// sets create nothing new. Example: rows {2} followed by rows {3} fades out marker 2 and fades
	/// in marker 3.
	/// </summary>
	public void HighlightRowsAndColsCanClear(int[] rows, int[] cols) {
		for (int i = 0; i < listLineVerFlag.Length; i++) {
			bool isNew = false;
			foreach (int x in rows) {
				if (i == x) {
					isNew = true;
					break;
				}
			}
			if (isNew) {
				if (listLineVerFlag [i] == null) {
					GameObject newLine = Instantiate (lineVerPrefab) as GameObject;
					if (ThemeModeController.IsDayMode ()) {
						newLine.GetComponent<SpriteRenderer> ().color = new Color (200 / 255f, 200 / 255f, 200 / 255f, 100 / 255f);
					} else {
						newLine.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 100 / 255f);
					}
					Vector3 scale = newLine.transform.localScale;
					newLine.transform.localScale = new Vector3 (tileScale, scale.y, scale.z);
					// The vertical marker is centred on the line's x at world y = 0 and scaled
					// across to tileScale.
					newLine.transform.position = new Vector3 (matrix [i, 0].transform.position.x, 0);
					iTween.FadeFrom (newLine, iTween.Hash ("alpha", 1f, "amount", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear));
					listLineVerFlag [i] = newLine;
				}
			} else {
				if (listLineVerFlag [i] != null) {
					RemoveLine (listLineVerFlag [i]);
					listLineVerFlag [i] = null;
				}
			}
		}

		for (int i = 0; i < listLineHozFlag.Length; i++) {
			bool isNew = false;
			foreach (int x in cols) {
				if (i == x) {
					isNew = true;
					break;
				}
			}
			if (isNew) {
				if (listLineHozFlag [i] == null) {
					GameObject newLine = Instantiate (lineHozPrefab) as GameObject;
					if (ThemeModeController.IsDayMode ()) {
						newLine.GetComponent<SpriteRenderer> ().color = new Color (200 / 255f, 200 / 255f, 200 / 255f, 1);
					} else {
						newLine.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 100 / 255f);
					}
					Vector3 scale = newLine.transform.localScale;
					newLine.transform.localScale = new Vector3 (scale.x, tileScale, scale.z);
					// The horizontal marker is centred on the line's y at world x = 0.
					newLine.transform.position = new Vector3 (0, matrix [0, i].transform.position.y);
					iTween.FadeFrom (newLine, iTween.Hash ("alpha", 1f, "amount", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear));
					listLineHozFlag [i] = newLine;
				}
			} else {
				if (listLineHozFlag [i] != null) {
					RemoveLine (listLineHozFlag [i]);
					listLineHozFlag [i] = null;
				}
			}
		}
	}

	/// <summary>
	/// Fades out and forgets every marker in both directions.
	/// </summary>
	public void HideAllCanClearHighlights() {
		for (int i = 0; i < listLineVerFlag.Length; i++) {
			if (listLineVerFlag [i] != null) {
				RemoveLine (listLineVerFlag [i]);
				listLineVerFlag [i] = null;
			}
		}
		for (int i = 0; i < listLineHozFlag.Length; i++) {
			if (listLineHozFlag [i] != null) {
				RemoveLine (listLineHozFlag [i]);
				listLineHozFlag [i] = null;
			}
		}
	}

	/// <summary>
	/// Fades a marker to zero alpha over 0.2 s; InActiveGameObject then destroys it.
	/// </summary>
	void RemoveLine(GameObject lineObj) {
		Hashtable param = new Hashtable ();
		param.Add ("GameObject", lineObj);

		iTween.FadeTo (lineObj, iTween.Hash ("alpha", 0f, "amount", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear,
			"onCompleteParams", param, "onComplete", "InActiveGameObject", "onCompleteTarget", this.gameObject));
	}

	void InActiveGameObject(Hashtable param) {
		Destroy ((GameObject)param ["GameObject"]);
	}

	/// <summary>
	/// Returns true when no direct child of the board has a tag starting with "Tile". Live fill
	/// tiles and ice tiles are such children. Removed tiles are retagged "Destroyed" and background
	/// tiles sit under their own parent, so neither keeps the board from counting as clear.
	/// </summary>
	public bool CheckIsAllCleared() {
		foreach (Transform child in transform) {
			if (child.gameObject.tag.StartsWith ("Tile")) {
				return false;
			}
		}
		return true;
	}
}
