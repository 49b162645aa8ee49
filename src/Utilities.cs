using UnityEngine;

public class Utilities {

	// Moves the colour 40% of the way to white.
	public static Color getLighterColor (Color color) {
		return new Color (color.r + (1 - color.r) * 0.4f, color.g + (1 - color.g) * 0.4f, color.b + (1 - color.b) * 0.4f, color.a);
	}
}
