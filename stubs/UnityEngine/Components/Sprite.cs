// Stand-in for the Unity engine's Sprite: Sprite.Create keeps the texture, rectangle, pivot and pixels per unit.
namespace UnityEngine
{
	public class Sprite : Object
	{
		internal Texture2D texture;
		internal Rect rect;
		internal Vector2 pivot;
		internal float pixelsPerUnit;

		Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = pivot;
			sprite.pixelsPerUnit = pixelsPerUnit;
			return sprite;
		}
	}
}
