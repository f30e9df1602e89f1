using System;
using UnityEngine;

/// <summary>
/// Text of a post popup's message box. It shows through the tk2dTextMesh on its GameObject (the
/// mesh the message input writes to), so text reads what is shown now; without a mesh it keeps the
/// text itself.
/// </summary>
[Serializable]
public class SmartTextMesh : MonoBehaviour
{
	private string _text = string.Empty;

	public virtual string text
	{
		get
		{
			tk2dTextMesh mesh = GetComponent<tk2dTextMesh>();
			return mesh ? mesh.text : _text;
		}
		set
		{
			_text = value;
			tk2dTextMesh mesh = GetComponent<tk2dTextMesh>();
			if (mesh)
			{
				mesh.text = value;
			}
		}
	}
}
