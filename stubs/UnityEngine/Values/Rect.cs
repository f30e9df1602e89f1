// Stand-in for the Unity engine's Rect: x, y, width, height with the derived edges the game reads.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Rect : IEquatable<Rect> {
		float m_x;
		float m_y;
		float m_width;
		float m_height;

		public Rect(float left, float top, float width, float height) { m_x = left; m_y = top; m_width = width; m_height = height; }

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_width; } set { m_width = value; } }
		public float height { get { return m_height; } set { m_height = value; } }
		public Vector2 size { get { return new Vector2(m_width, m_height); } }
		public float xMax { get { return m_x + m_width; } }
		public float yMax { get { return m_y + m_height; } }
		// The old edge names (Unity 4 kept them): left = xMin, right = xMax, top = yMin, bottom = yMax.
		public float left { get { return m_x; } }
		public float right { get { return m_x + m_width; } }
		public float top { get { return m_y; } }
		public float bottom { get { return m_y + m_height; } }

		public static bool operator ==(Rect a, Rect b) { return a.m_x == b.m_x && a.m_y == b.m_y && a.m_width == b.m_width && a.m_height == b.m_height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		/// <summary>
		/// Equals goes through ==, so in this stub a Rect holding NaN is not equal to itself.
		/// Unity's Rect.Equals compares each field with float.Equals, so there it is equal.
		/// </summary>
		public bool Equals(Rect other) { return this == other; }
		public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
		public override int GetHashCode() { return m_x.GetHashCode() ^ (m_width.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_height.GetHashCode() >> 1); }
		public override string ToString() {
			return String.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height);
		}
	}
}
