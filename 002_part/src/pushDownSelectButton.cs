/*
 * Radio-style tk2d buttons: releasing one draws every button found in the scene as up and itself
 * as selected.
 */
using System;
using UnityEngine;

[Serializable]
public class PushDownSelectButton : UnityEngine.MonoBehaviour
{
	public bool defaultSelectedButton;
	public tk2dUIItem uiItem;
	public tk2dSprite buttonGraphic;
	public string upSprite;
	public string downSprite;
	public string selectedSprite;
	public PushDownSelectButton[] allSprites;
	
	/// <summary>
	/// Always derives the three sprite names from the current sprite, overwriting inspector values;
	/// tab_up gives tab_down and tab_selected.
	/// </summary>
	public virtual void Awake()
	{
		this.uiItem = this.gameObject.GetComponent<tk2dUIItem>();
		this.buttonGraphic = (tk2dSprite)this.gameObject.GetComponentInChildren(typeof(tk2dSprite));
		this.upSprite = this.buttonGraphic.CurrentSprite.name;
		this.downSprite = this.upSprite.Replace("up", "down");
		this.selectedSprite = this.upSprite.Replace("up", "selected");
		// The default button shows as selected from Awake.
		if (this.defaultSelectedButton)
		{
			this.buttonGraphic.SetSprite(this.selectedSprite);
		}
	}
	
	/// <summary>
	/// Collects every active PushDownSelectButton in the scene, this one included; buttons created
	/// after Start are not in the group.
	/// </summary>
	public virtual void Start()
	{
		this.allSprites = (PushDownSelectButton[])((UnityEngine.Object.FindObjectsOfType(typeof(PushDownSelectButton)) as PushDownSelectButton[]));
	}
	
	public virtual void OnEnable()
	{
		this.uiItem.OnDown += new System.Action(this.OnButtonDown);
		this.uiItem.OnUp += new System.Action(this.OnButtonUp);
		// Release selects the button; up only restores the up sprite.
		this.uiItem.OnRelease += new System.Action(this.OnButtonSelected);
	}
	
	public virtual void OnDisable()
	{
		this.uiItem.OnDown -= new System.Action(this.OnButtonDown);
		this.uiItem.OnUp -= new System.Action(this.OnButtonUp);
		this.uiItem.OnRelease -= new System.Action(this.OnButtonSelected);
	}
	
	public virtual void OnButtonUp()
	{
		if (this.upSprite != null)
		{
			this.buttonGraphic.SetSprite(this.upSprite);
		}
	}
	
	/// <summary>
	/// Resets the whole group, this button too, then draws this one as selected.
	/// </summary>
	public virtual void OnButtonSelected()
	{
		PushDownSelectButton[] array = this.allSprites;
		int i = 0;
		int length = array.Length;
		while (i < length)
		{
			PushDownSelectButton pushDownSelectButton = array[i];
			pushDownSelectButton.OnButtonUp();
			i++;
		}
		this.buttonGraphic.SetSprite(this.selectedSprite);
	}
	
	public virtual void OnButtonDown()
	{
		if (this.downSprite != null)
		{
			this.buttonGraphic.SetSprite(this.downSprite);
		}
	}
}
