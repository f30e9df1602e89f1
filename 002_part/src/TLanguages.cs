/// <summary>
/// Language-code overrides for testing translations ("fr", "de" ...): when not empty, the strings
/// store picks the first of these it has instead of the device's language. Empty in normal use.
/// </summary>
public static class TLanguages
{
	public static UnityScript.Lang.Array SystemLanguage = new UnityScript.Lang.Array();
}
