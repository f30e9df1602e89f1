// Stand-in for the Unity engine's LineRenderer: keeps the vertex list the game sets; no line is drawn.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count)
		{
			Vector3[] resized = new Vector3[count < 0 ? 0 : count];
			System.Array.Copy(positions, resized, System.Math.Min(positions.Length, resized.Length));
			positions = resized;
		}

		public void SetPosition(int index, Vector3 position)
		{
			// The engine reports an out-of-range index and ignores the call.
			if (index < 0 || index >= positions.Length)
			{
				System.Console.Error.WriteLine("LineRenderer.SetPosition: index " + index + " out of bounds");
				return;
			}
			positions[index] = position;
		}

		// An instantiated copy gets its own vertex list.
		internal override void ResetForCopy(GameObject newOwner)
		{
			base.ResetForCopy(newOwner);
			positions = (Vector3[])positions.Clone();
		}
	}
}
