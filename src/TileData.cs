// A saved tile.
public class TileData {
	public int shapeColorName;
	public int dotCount;
	public int bombCount;
}
