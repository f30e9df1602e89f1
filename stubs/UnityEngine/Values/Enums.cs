// Stand-in for the Unity engine's simple enums the game names: RuntimePlatform, NetworkReachability, PrimitiveType, TextureFormat, RenderTextureFormat, SystemLanguage.
namespace UnityEngine {
	/// <summary>
	/// Only the members the game names are declared, with the numbers Unity gives them.
	/// </summary>
	public enum RuntimePlatform {
		IPhonePlayer = 8, Android = 11,
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public enum PrimitiveType { Quad = 5 }

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public enum RenderTextureFormat { Default = 7 }

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown,
	}
}
