// Stand-in for the Unity engine's Texture: the base of images, with their size in pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int pixelWidth;
		internal int pixelHeight;

		public virtual int width
		{
			get { return pixelWidth; }
		}

		public virtual int height
		{
			get { return pixelHeight; }
		}
	}
}
