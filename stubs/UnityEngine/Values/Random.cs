// Stand-in for the Unity engine's Random: integer Range (max exclusive) from one shared generator.
namespace UnityEngine {
	public static class Random {
		static System.Random s_Generator = new System.Random();

		// min inclusive, max exclusive; returns min when max <= min.
		public static int Range(int min, int max) {
			if (max <= min) return min;
			return s_Generator.Next(min, max);
		}
	}
}
