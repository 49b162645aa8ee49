public class VersionConfig {

	// In this variant cleared tiles fall instead of shrinking.
	public static bool WOOD_FALL = false;
}
