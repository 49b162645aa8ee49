// The game's settings.
public class GameData {

	static GameData sharedGamedata;

	public bool isSoundOff;
	public bool isDayMode = true;

	public static GameData GetSharedGamedata () {
		if (sharedGamedata == null) {
			sharedGamedata = new GameData ();
		}
		return sharedGamedata;
	}
}
