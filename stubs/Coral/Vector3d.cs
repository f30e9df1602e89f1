// Replacement for the Coral maths Vector3d (global namespace): a mutable 3-D vector (velocities, directions, offsets).
using System;

[Serializable]
public class Vector3d
{
	public double x;
	public double y;
	public double z;

	public Vector3d()
	{
	}

	public Vector3d(double x, double y, double z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	/// <summary>Sets the components and returns this vector.</summary>
	public virtual Vector3d reset(double x, double y, double z = 0)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		return this;
	}

	/// <summary>Copies v's components into this vector and returns it.</summary>
	public virtual Vector3d assign(Vector3d v)
	{
		x = v.x;
		y = v.y;
		z = v.z;
		return this;
	}

	public virtual Vector3d clone()
	{
		return new Vector3d(x, y, z);
	}

	/// <summary>This vector plus v, written into result (a new vector when null) and returned.</summary>
	public virtual Vector3d add(Vector3d v, Vector3d result = null)
	{
		if (result == null)
		{
			result = new Vector3d();
		}
		return result.reset(x + v.x, y + v.y, z + v.z);
	}

	/// <summary>Adds v to this vector and returns it.</summary>
	public virtual Vector3d incrementBy(Vector3d v)
	{
		x += v.x;
		y += v.y;
		z += v.z;
		return this;
	}

	/// <summary>This vector times s, written into result (a new vector when null) and returned; this vector is unchanged.</summary>
	public virtual Vector3d multiply(double s, Vector3d result = null)
	{
		if (result == null)
		{
			result = new Vector3d();
		}
		return result.reset(x * s, y * s, z * s);
	}

	/// <summary>Multiplies this vector by s and returns it.</summary>
	public virtual Vector3d scaleBy(double s)
	{
		x *= s;
		y *= s;
		z *= s;
		return this;
	}

	/// <summary>Divides this vector by s and returns it.</summary>
	public virtual Vector3d divideBy(double s)
	{
		x /= s;
		y /= s;
		z /= s;
		return this;
	}

	public virtual double dotProduct(Vector3d v)
	{
		return x * v.x + y * v.y + z * v.z;
	}

	/// <summary>Makes this vector one long (a zero vector stays zero) and returns it.</summary>
	public virtual Vector3d normalize()
	{
		double l = length;
		if (l > 0)
		{
			x /= l;
			y /= l;
			z /= l;
		}
		return this;
	}

	public virtual double length
	{
		get { return Math.Sqrt(x * x + y * y + z * z); }
	}

	public virtual double lengthSquared
	{
		get { return x * x + y * y + z * z; }
	}
}
