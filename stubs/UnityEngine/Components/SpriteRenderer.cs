// Stand-in for the Unity engine's SpriteRenderer: keeps the sprite and tint colour the game sets.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		Color tint = new Color(1f, 1f, 1f, 1f);
		Sprite current;

		public Color color
		{
			get { return tint; }
			set { tint = value; }
		}

		public Sprite sprite
		{
			get { return current; }
			set { current = value; }
		}
	}
}
