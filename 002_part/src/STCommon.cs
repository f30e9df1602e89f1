// The game's own shared settings and colour conversions: the database folder, the frame-time scale, and Color to and from hex text and 0xRRGGBB integers.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Values and conversions the stores, systems and views share.
/// </summary>
public static class STCommon
{
	/// <summary>
	/// Folder of the local databases, ending in '/'; the stores append their file names. DBScript.init
	/// sets it once the databases are in place.
	/// </summary>
	public static string connectionString = string.Empty;

	/// <summary>
	/// Scale applied to Time.deltaTime by the per-frame systems; 1 runs the game in real time.
	/// </summary>
	public static float frameRateMulitipler = 1f;

	/// <summary>
	/// Parses "RRGGBB" or "RRGGBBAA" (an optional leading '#' or "0x" is skipped) into a Color;
	/// without an alpha part the colour is opaque. Text that is not hex gives white, and is logged.
	/// </summary>
	public static Color HexToRGB(string hex)
	{
		string digits = hex == null ? string.Empty : hex.Trim();
		if (digits.StartsWith("#"))
		{
			digits = digits.Substring(1);
		}
		else if (digits.StartsWith("0x") || digits.StartsWith("0X"))
		{
			digits = digits.Substring(2);
		}
		uint value;
		if ((digits.Length != 6 && digits.Length != 8) || !uint.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
		{
			Debug.LogError("STCommon.HexToRGB: not a hex colour: " + hex);
			return new Color(1f, 1f, 1f, 1f);
		}
		if (digits.Length == 6)
		{
			return new Color(((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f, 1f);
		}
		return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
	}

	/// <summary>
	/// "RRGGBB" in upper case, e.g. red gives "FF0000"; the alpha is left out.
	/// </summary>
	public static string RGBToHex(Color color)
	{
		return toByte(color.r).ToString("X2") + toByte(color.g).ToString("X2") + toByte(color.b).ToString("X2");
	}

	/// <summary>
	/// "RRGGBBAA" in upper case, the form the text meshes' "^C" colour codes take.
	/// </summary>
	public static string RGBAToHex(Color color)
	{
		return RGBToHex(color) + toByte(color.a).ToString("X2");
	}

	/// <summary>
	/// An opaque Color from an integer 0xRRGGBB, as the colour columns of the databases hold them.
	/// </summary>
	public static Color DecimalToColor(int value)
	{
		return new Color(((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f, 1f);
	}

	/// <summary>
	/// The integer 0xRRGGBB of a Color, e.g. red gives 16711680; the alpha is left out.
	/// </summary>
	public static int ColorToDecimal(Color color)
	{
		return (toByte(color.r) << 16) | (toByte(color.g) << 8) | toByte(color.b);
	}

	/// <summary>
	/// A 0..1 channel as 0..255, rounded so a channel read from hex turns back into the same digits.
	/// </summary>
	private static int toByte(float channel)
	{
		return (int)Math.Round(Math.Max(0f, Math.Min(1f, channel)) * 255.0);
	}
}
