// Stand-in for the Text Box asset's CCText component: keeps the text and colour the game sets; nothing is drawn.
using UnityEngine;

public class CCText : MonoBehaviour
{
	string shown = "";
	Color tint = new Color(1f, 1f, 1f, 1f);

	public string Text
	{
		get { return shown; }
		set { shown = value; }
	}

	public Color Color
	{
		get { return tint; }
		set { tint = value; }
	}
}
