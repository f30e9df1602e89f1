// Stand-in for the Unity engine's RenderTexture: a sized target nothing is drawn into; GetTemporary/ReleaseTemporary and the active target.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		static RenderTexture current;

		RenderTexture(int width, int height)
		{
			pixelWidth = width;
			pixelHeight = height;
		}

		internal static void Reset()
		{
			current = null;
		}

		public static RenderTexture active
		{
			get { return current; }
			set { current = value; }
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (current == temp)
				current = null;
		}
	}
}
