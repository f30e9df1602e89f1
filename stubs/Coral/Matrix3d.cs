// Replacement for the Coral maths Matrix3d (global namespace): a 4x4 projective transform, given row by row, applied to points.
using System;

[Serializable]
public class Matrix3d
{
	private readonly double n11, n12, n13, n14;
	private readonly double n21, n22, n23, n24;
	private readonly double n31, n32, n33, n34;
	private readonly double n41, n42, n43, n44;

	/// <summary>The sixteen entries row by row (n11, n12, n13, n14, n21, ...).</summary>
	public Matrix3d(double n11, double n12, double n13, double n14, double n21, double n22, double n23, double n24, double n31, double n32, double n33, double n34, double n41, double n42, double n43, double n44)
	{
		this.n11 = n11; this.n12 = n12; this.n13 = n13; this.n14 = n14;
		this.n21 = n21; this.n22 = n22; this.n23 = n23; this.n24 = n24;
		this.n31 = n31; this.n32 = n32; this.n33 = n33; this.n34 = n34;
		this.n41 = n41; this.n42 = n42; this.n43 = n43; this.n44 = n44;
	}

	/// <summary>The matrix times the column (p.x, p.y, p.z, p.w), written into result (a new point when null; it may be p itself) with its w,
	/// and returned; Point3d.project then divides by w.</summary>
	public virtual Point3d transformPoint(Point3d p, Point3d result = null)
	{
		if (result == null)
		{
			result = new Point3d();
		}
		double x = n11 * p.x + n12 * p.y + n13 * p.z + n14 * p.w;
		double y = n21 * p.x + n22 * p.y + n23 * p.z + n24 * p.w;
		double z = n31 * p.x + n32 * p.y + n33 * p.z + n34 * p.w;
		double w = n41 * p.x + n42 * p.y + n43 * p.z + n44 * p.w;
		result.x = x;
		result.y = y;
		result.z = z;
		result.w = w;
		return result;
	}
}
