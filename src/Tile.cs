using UnityEngine;

public class Tile : MonoBehaviour {

	// A new bomb goes off after this many placements unless its tile is cleared first.
	public const int BOMB_START_COUNT = 9;

	public int shapeIndex;
	public int myNumDots;
	public int bombCount;
	public bool isHaveBomb;
	public bool isRemoved;

	GameObject smileFace;

	public void AddDots (int numDots) {
		for (int i = 0; i < numDots; i++) {
			GameObject dot = new GameObject ("Dot");
			dot.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/dot");
			dot.transform.parent = transform;
			dot.transform.localPosition = new Vector3 ((i - (numDots - 1) / 2f) * 0.2f, 0);
		}
		myNumDots += numDots;
		UpdateSkinDots ();
	}

	public void UpdateSkinDots () {
		Color color = ThemeModeController.IsDayMode () ? Color.white : new Color (0.16f, 0.17f, 0.22f);
		foreach (Transform child in transform) {
			if (child.name == "Dot") {
				child.GetComponent<SpriteRenderer> ().color = color;
			}
		}
	}

	public void SetHaveBomb () {
		SetHaveBomb (BOMB_START_COUNT, true);
	}

	// A count of 0 leaves the tile without a bomb.
	public void SetHaveBomb (int count, bool animated) {
		bombCount = count;
		isHaveBomb = count > 0;
		if (isHaveBomb) {
			NotificationCenter.DefaultCenter.AddObserver (this, "DecreaseBombCount");
			if (animated) {
				iTween.ShakePosition (gameObject, iTween.Hash ("amount", new Vector3 (0.1f, 0.1f), "time", 0.5f));
			}
		}
	}

	// Posted after every placement: at 0 the board that holds the tile explodes.
	void DecreaseBombCount () {
		if (isRemoved) {
			return;
		}
		bombCount--;
		if (bombCount == 0) {
			transform.parent.GetComponent<Board> ().Explose ();
		}
	}

	public void UpdateSortingLayerName (string layerName) {
		GetComponent<SpriteRenderer> ().sortingLayerName = layerName;
	}

	public void UpdateSortingOrder (int order) {
		GetComponent<SpriteRenderer> ().sortingOrder = order;
	}

	public void SetRemoved () {
		isRemoved = true;
	}

	public void AddSmileFace () {
		if (smileFace == null) {
			smileFace = new GameObject ("Smile Face");
			smileFace.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/smile_face");
			smileFace.transform.parent = transform;
		}
	}

	public void RemoveSmileFace () {
		Destroy (smileFace);
	}
}
