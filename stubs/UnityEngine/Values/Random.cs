// Stand-in for the Unity engine's Random: integer Range (max exclusive) from a seedable generator.
namespace UnityEngine {
	public static class Random {
		static System.Random s_Generator = new System.Random();
		static int s_Seed;

		// Setting the seed restarts the sequence, so a test gets the same draws each run.
		public static int seed {
			get { return s_Seed; }
			set { s_Seed = value; s_Generator = new System.Random(value); }
		}

		// min inclusive, max exclusive; returns min when max <= min.
		public static int Range(int min, int max) {
			if (max <= min) return min;
			return s_Generator.Next(min, max);
		}
	}
}
