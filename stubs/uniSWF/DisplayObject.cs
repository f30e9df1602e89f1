// Stand-in for uniSWF's pumpkin.display.DisplayObject: keeps position, transform matrix, tint and mouse flag; nothing is drawn.
using UnityEngine;
using pumpkin.events;
using pumpkin.geom;

namespace pumpkin.display
{
	public class DisplayObject : EventDispatcher
	{
		internal DisplayObjectContainer parentContainer;
		float posX;
		float posY;
		// The scale/skew part of the transform matrix; the translation is x, y.
		float ma = 1f, mb = 0f, mc = 0f, md = 1f;
		Color tint = new Color(1f, 1f, 1f, 1f);
		bool mouse = true;

		// The name getChildByName finds it by (in uniSWF, the instance name from the SWF).
		public string name { get; set; }

		public float x
		{
			get { return posX; }
			set { posX = value; }
		}

		public float y
		{
			get { return posY; }
			set { posY = value; }
		}

		public Color colorTransform
		{
			get { return tint; }
			set { tint = value; }
		}

		public bool mouseEnabled
		{
			get { return mouse; }
			set { mouse = value; }
		}

		public DisplayObjectContainer parent
		{
			get { return parentContainer; }
		}

		// The stage the object is on (through its parents), or null.
		public Stage stage
		{
			get
			{
				DisplayObject o = this;
				while (o.parentContainer != null)
					o = o.parentContainer;
				return o as Stage;
			}
		}

		public Matrix getMatrix()
		{
			return new Matrix(ma, mb, mc, md, posX, posY);
		}

		// Sets the whole transform: the translation becomes x, y.
		public void setMatrix(Matrix m)
		{
			ma = m.a;
			mb = m.b;
			mc = m.c;
			md = m.d;
			posX = m.tx;
			posY = m.ty;
		}

		// The bounds of the object's drawing in targetCoordinateSpace: there is no drawing (no SWF is loaded), so an
		// empty rectangle at the object's origin (translations only).
		public Rectangle getBounds(DisplayObject targetCoordinateSpace)
		{
			float ox = 0f, oy = 0f;
			for (DisplayObject o = this; o != null && o != targetCoordinateSpace; o = o.parentContainer)
			{
				ox += o.posX;
				oy += o.posY;
			}
			return new Rectangle(ox, oy, 0f, 0f);
		}
	}
}
