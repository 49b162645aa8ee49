using UnityEngine;
using System.Collections;

public class BlockList : MonoBehaviour {

	// The block GameObjects offered to the player.
	public ArrayList listBlocks = new ArrayList ();
}
