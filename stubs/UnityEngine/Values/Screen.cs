// Stand-in for the Unity engine's Screen: a settable screen size (default 1136x640, an iPhone in landscape) and dpi.
namespace UnityEngine {
	public static class Screen {
		public static int width { get; set; } = 1136;
		public static int height { get; set; } = 640;
		public static float dpi { get; set; } = 326f;
	}
}
