using UnityEngine;
using Xunit;

public class ValuesTests
{
	static void Near(float expected, float actual) { Assert.True(Mathf.Abs(expected - actual) < 1e-3f, expected + " vs " + actual); }

	[Fact]
	public void Vector3Arithmetic()
	{
		Vector3 a = new Vector3(1f, 2f, 3f);
		Vector3 b = new Vector3(4f, 5f, 6f);
		Assert.Equal(new Vector3(5f, 7f, 9f), a + b);
		Assert.Equal(new Vector3(3f, 3f, 3f), b - a);
		Assert.Equal(new Vector3(2f, 4f, 6f), a * 2f);
		Assert.True(Vector3.Lerp(a, b, 0.5f) == new Vector3(2.5f, 3.5f, 4.5f));
		Assert.True(Vector3.Lerp(a, b, 2f) == b);
		Assert.Equal("(1.0, 2.0, 3.0)", a.ToString());
		a.Set(7f, 8f, 9f);
		Assert.Equal(new Vector3(7f, 8f, 9f), a);
		Vector3 fromV2 = new Vector2(1f, 2f);
		Assert.Equal(new Vector3(1f, 2f, 0f), fromV2);
	}

	[Fact]
	public void QuaternionEulerRoundTrip()
	{
		Quaternion q = Quaternion.Euler(10f, 20f, 30f);
		Vector3 e = q.eulerAngles;
		Near(10f, e.x); Near(20f, e.y); Near(30f, e.z);
		Vector3 r = Quaternion.Euler(0f, 0f, 90f) * new Vector3(1f, 0f, 0f);
		Near(0f, r.x); Near(1f, r.y); Near(0f, r.z);
		Assert.True(Quaternion.identity * q == q);
		Vector3 z = Quaternion.Euler(0f, 0f, -30f).eulerAngles;
		Near(330f, z.z);
	}

	[Fact]
	public void ColorConversions()
	{
		Color32 c32 = new Color(1f, 0.5f, 0f, 1f);
		Assert.Equal(255, c32.r); Assert.Equal(127, c32.g); Assert.Equal(0, c32.b);
		Color c = new Color32(255, 0, 51, 255);
		Near(1f, c.r); Near(0.2f, c.b);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), Color.Lerp(Color.black, Color.white, 0.5f));
		Assert.Equal(1f, new Color(0.1f, 0.2f, 0.3f).a);
	}

	[Fact]
	public void RectAndBounds()
	{
		Rect r = new Rect(1f, 2f, 10f, 20f);
		Assert.Equal(11f, r.xMax); Assert.Equal(22f, r.yMax);
		Assert.Equal(1f, r.left); Assert.Equal(11f, r.right); Assert.Equal(2f, r.top); Assert.Equal(22f, r.bottom);
		Assert.Equal(new Vector2(10f, 20f), r.size);
		Bounds b = new Bounds(new Vector3(1f, 1f, 1f), new Vector3(2f, 4f, 6f));
		Assert.Equal(new Vector3(1f, 2f, 3f), b.extents);
		Assert.Equal(new Vector3(2f, 3f, 4f), b.max);
		Assert.Equal(new Vector3(2f, 4f, 6f), b.size);
	}

	[Fact]
	public void MathfAndRandom()
	{
		Assert.Equal(2f, Mathf.Round(2.5f));
		Assert.Equal(3, Mathf.RoundToInt(2.6f));
		Assert.Equal(1f, Mathf.Clamp(5f, 0f, 1f));
		Assert.Equal(5f, Mathf.Lerp(0f, 10f, 0.5f));
		Assert.True(Mathf.Approximately(1f, 1f + 1e-7f));
		UnityEngine.Random.seed = 42;
		int first = UnityEngine.Random.Range(0, 64);
		UnityEngine.Random.seed = 42;
		Assert.Equal(first, UnityEngine.Random.Range(0, 64));
		for (int i = 0; i < 100; i++) { int v = UnityEngine.Random.Range(1, 3); Assert.True(v == 1 || v == 2); }
	}
}
