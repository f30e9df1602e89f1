// Replacement for the Coral maths Point3d (global namespace): a mutable 3-D point with a homogeneous w (1 for a plain point).
using System;

[Serializable]
public class Point3d
{
	public double x;
	public double y;
	public double z;
	public double w = 1;

	public Point3d()
	{
	}

	public Point3d(double x, double y, double z = 0)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	/// <summary>Sets the coordinates (w back to 1) and returns this point.</summary>
	public virtual Point3d reset(double x, double y, double z = 0)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = 1;
		return this;
	}

	/// <summary>Copies p's coordinates into this point and returns it.</summary>
	public virtual Point3d assign(Point3d p)
	{
		x = p.x;
		y = p.y;
		z = p.z;
		w = p.w;
		return this;
	}

	/// <summary>This point moved by v, written into result (a new point when null) and returned.</summary>
	public virtual Point3d add(Vector3d v, Point3d result = null)
	{
		if (result == null)
		{
			result = new Point3d();
		}
		result.reset(x + v.x, y + v.y, z + v.z);
		return result;
	}

	/// <summary>Moves this point by v and returns it.</summary>
	public virtual Point3d incrementBy(Vector3d v)
	{
		x += v.x;
		y += v.y;
		z += v.z;
		return this;
	}

	/// <summary>The vector from this point to p, written into result (a new vector when null) and returned.</summary>
	public virtual Vector3d vectorTo(Point3d p, Vector3d result = null)
	{
		if (result == null)
		{
			result = new Vector3d();
		}
		result.reset(p.x - x, p.y - y, p.z - z);
		return result;
	}

	public virtual double distance(Point3d p)
	{
		double dx = p.x - x;
		double dy = p.y - y;
		double dz = p.z - z;
		return Math.Sqrt(dx * dx + dy * dy + dz * dz);
	}

	/// <summary>Whether p is no further than e from this point.</summary>
	public virtual bool nearTo(Point3d p, double e)
	{
		double dx = p.x - x;
		double dy = p.y - y;
		double dz = p.z - z;
		return dx * dx + dy * dy + dz * dz <= e * e;
	}

	/// <summary>Divides x, y and z by w (the perspective step after Matrix3d.transformPoint), sets w to 1 and returns this point.</summary>
	public virtual Point3d project()
	{
		x /= w;
		y /= w;
		z /= w;
		w = 1;
		return this;
	}
}
