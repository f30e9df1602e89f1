// Stand-in for the Unity engine's Time: frame clock advanced by the host, one fixed step per frame.
namespace UnityEngine {
	public static class Time {
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		// The host runs FixedUpdate once per frame, so the fixed step is the frame step.
		public static float fixedDeltaTime { get; private set; } = 0.02f;
		public static float fixedTime { get; private set; }
		public static int frameCount { get; private set; }

		// Called by Host.Step at the start of each frame.
		internal static void Advance(float dt) {
			deltaTime = dt;
			fixedDeltaTime = dt;
			time += dt;
			fixedTime = time;
			frameCount++;
		}

		// Called by Host.Reset.
		internal static void Reset() {
			time = 0f;
			deltaTime = 0f;
			fixedDeltaTime = 0.02f;
			fixedTime = 0f;
			frameCount = 0;
		}
	}
}
