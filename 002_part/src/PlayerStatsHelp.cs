using System;
using UnityEngine;

/// <summary>
/// Help popup of the tournament end view that explains one of the player's stats (points, SRR,
/// SWR): the view sets title and message, then shows it. The texts go to the "Title" and "Message"
/// text meshes under the popup, also when they are set before the popup has woken.
/// </summary>
[Serializable]
public class PlayerStatsHelp : PopUp
{
	public tk2dTextMesh titleText;
	public tk2dTextMesh messageText;
	private string _title = string.Empty;
	private string _message = string.Empty;

	public override void Awake()
	{
		base.Awake();
		titleText = titleText ? titleText : findText("Title");
		messageText = messageText ? messageText : findText("Message");
		updateTexts();
	}

	private tk2dTextMesh findText(string childName)
	{
		Transform child = transform.Find(childName);
		return child ? child.GetComponent<tk2dTextMesh>() : null;
	}

	private void updateTexts()
	{
		if (titleText) titleText.text = _title;
		if (messageText) messageText.text = _message;
	}

	public virtual string title
	{
		get { return _title; }
		set { _title = value; updateTexts(); }
	}

	public virtual string message
	{
		get { return _message; }
		set { _message = value; updateTexts(); }
	}
}
