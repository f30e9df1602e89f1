// Stand-in for 2D Toolkit's tk2dTextMesh: keeps the text, colour and wrap width the game sets; sizes come from a fixed-width stand-in font.
using System;
using System.Text;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class tk2dTextMesh : MonoBehaviour
{
	// The stand-in font: every glyph advances GlyphAdvance font units, lines are LineHeight apart; a mesh unit is
	// UnitsPerMeshUnit font units. wordWrapWidth is in font units, as in 2D Toolkit.
	const float GlyphAdvance = 20f;
	const float LineHeight = 30f;
	const float UnitsPerMeshUnit = 20f;

	string shown = "";
	Color tint = new Color(1f, 1f, 1f, 1f);
	int wrapWidth;

	public string text
	{
		get { return shown; }
		set { shown = value; }
	}

	public Color color
	{
		get { return tint; }
		set { tint = value; }
	}

	// 0 = no wrapping.
	public int wordWrapWidth
	{
		get { return wrapWidth; }
		set { wrapWidth = value; }
	}

	// The text as laid out: lines longer than wordWrapWidth are broken at the last space (or mid-word when a word
	// alone is too long).
	public string FormatText(string unformattedString)
	{
		if (unformattedString == null || wrapWidth <= 0)
			return unformattedString;
		int perLine = Math.Max(1, (int)(wrapWidth / GlyphAdvance));
		StringBuilder sb = new StringBuilder();
		string[] lines = unformattedString.Split('\n');
		for (int l = 0; l < lines.Length; l++)
		{
			if (l > 0)
				sb.Append('\n');
			string line = lines[l];
			while (line.Length > perLine)
			{
				int cut = line.LastIndexOf(' ', perLine);
				if (cut <= 0)
				{
					sb.Append(line, 0, perLine).Append('\n');
					line = line.Substring(perLine);
				}
				else
				{
					sb.Append(line, 0, cut).Append('\n');
					line = line.Substring(cut + 1);
				}
			}
			sb.Append(line);
		}
		return sb.ToString();
	}

	// Bounds the mesh of str would have (lower-left anchored at the origin), in mesh units.
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		if (string.IsNullOrEmpty(str))
			return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
		string[] lines = FormatText(str).Split('\n');
		int longest = 0;
		foreach (string line in lines)
			longest = Math.Max(longest, line.Length);
		float w = longest * GlyphAdvance / UnitsPerMeshUnit;
		float h = lines.Length * LineHeight / UnitsPerMeshUnit;
		return new Bounds(new Vector3(w / 2f, h / 2f, 0f), new Vector3(w, h, 0f));
	}
}
