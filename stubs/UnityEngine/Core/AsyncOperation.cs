// Stand-in for the Unity engine's AsyncOperation: a background operation a coroutine can wait for.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float progress;

		public bool isDone
		{
			get { return done; }
		}

		internal static AsyncOperation Done()
		{
			return new AsyncOperation { done = true, progress = 1f };
		}
	}
}
