// Stand-in for uniSWF's pumpkin.geom.Rectangle: a rectangle with y growing downwards, as in Flash.
namespace pumpkin.geom
{
	public class Rectangle
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rectangle(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float left
		{
			get { return x; }
		}

		public float right
		{
			get { return x + width; }
		}

		public float top
		{
			get { return y; }
		}
	}
}
