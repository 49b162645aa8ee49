using UnityEngine;

public class ThemeModeController {

	// The colour of each shape, by shape index.
	static Color[] shapeColors = {
		new Color (0.35f, 0.75f, 0.95f),
		new Color (0.98f, 0.55f, 0.25f),
		new Color (0.45f, 0.8f, 0.35f),
		new Color (0.95f, 0.35f, 0.45f),
		new Color (0.98f, 0.8f, 0.25f),
		new Color (0.6f, 0.45f, 0.9f),
		new Color (0.3f, 0.85f, 0.75f)
	};

	public static bool IsDayMode () {
		return GameData.GetSharedGamedata ().isDayMode;
	}

	static string ThemeFolder () {
		return IsDayMode () ? "Sprites/Day/" : "Sprites/Night/";
	}

	// An empty board cell.
	public static void GetTileBgrObject (GameObject go) {
		SpriteRenderer rend = go.GetComponent<SpriteRenderer> ();
		rend.sprite = Resources.Load<Sprite> (ThemeFolder () + "tile_bgr");
		rend.color = IsDayMode () ? new Color (0.9f, 0.9f, 0.92f) : new Color (0.16f, 0.17f, 0.22f);
	}

	public static void GetTileObject (GameObject go, int shapeIndex) {
		SpriteRenderer rend = go.GetComponent<SpriteRenderer> ();
		rend.sprite = Resources.Load<Sprite> (ThemeFolder () + "tile");
		rend.color = shapeColors [shapeIndex];
	}
}
