// Stand-in for uniSWF's pumpkin.geom.Matrix: a 2D affine transform (a b c d scale/skew, tx ty translation).
namespace pumpkin.geom
{
	public class Matrix
	{
		public float a;
		public float b;
		public float c;
		public float d;
		public float tx;
		public float ty;

		public Matrix(float a, float b, float c, float d, float tx, float ty)
		{
			this.a = a;
			this.b = b;
			this.c = c;
			this.d = d;
			this.tx = tx;
			this.ty = ty;
		}
	}
}
