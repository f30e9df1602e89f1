using UnityEngine;

/// <summary>
/// The game's Vector3 helper: Set(x: …), Set(y: …) or Set(z: …) give a copy of the vector with the
/// named coordinates changed and the others kept, so a position can be changed in one assignment.
/// </summary>
public static class Vector3Extensions
{
	public static Vector3 Set(this Vector3 v, float? x = null, float? y = null, float? z = null)
	{
		return new Vector3(x ?? v.x, y ?? v.y, z ?? v.z);
	}
}
