// Stand-in for 2D Toolkit's tk2dUITextInput: keeps the text typed (set by the game or a host) and the empty-field prompt; no keyboard opens.
using UnityEngine;

public class tk2dUITextInput : MonoBehaviour
{
	public string emptyDisplayText = "";

	string typed = "";
	tk2dTextMesh emptyLabel;

	public string Text
	{
		get { return typed; }
		set { typed = value ?? ""; }
	}

	// The label showing emptyDisplayText; a blank child with a text mesh is made when none was set (no prefab exists).
	public tk2dTextMesh emptyDisplayLabel
	{
		get
		{
			if (emptyLabel == null && gameObject != null)
			{
				GameObject label = new GameObject("emptyDisplayLabel");
				label.transform.parent = transform;
				emptyLabel = label.AddComponent<tk2dTextMesh>();
			}
			return emptyLabel;
		}
		set { emptyLabel = value; }
	}
}
