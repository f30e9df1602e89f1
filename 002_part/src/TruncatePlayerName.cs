/*
 * Cuts the attached TextMesh's text to 12 characters once, at Start.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TruncatePlayerName : MonoBehaviour
{
	public virtual void Start()
	{
		var textMesh = gameObject.GetComponent<TextMesh>();
		if (textMesh.text.Length > 12)
		{
			textMesh.text = textMesh.text.Substring(0, 12);
		}
	}
}
