/*
 * Swaps a button's sprite between up and down names as its tk2d UI item is pressed and released,
 * unless isEnabled is false.
 */
using System;
using UnityEngine;

[Serializable]
public class PushDownButton : UnityEngine.MonoBehaviour
{
	public tk2dUIItem uiItem;
	public tk2dSprite buttonGraphic;
	public bool isEnabled = true;
	public string upSprite;
	public string downSprite;
	
	/// <summary>
	/// Fills missing references: the graphic from children, the up sprite from the current sprite,
	/// and the down sprite by replacing up with down, so play_up becomes play_down.
	/// </summary>
	public virtual void Awake()
	{
		this.uiItem = this.gameObject.GetComponent<tk2dUIItem>();
		if (!this.buttonGraphic)
		{
			this.buttonGraphic = (tk2dSprite)this.gameObject.GetComponentInChildren(typeof(tk2dSprite));
		}
		if (string.IsNullOrEmpty(this.upSprite))
		{
			this.upSprite = this.buttonGraphic.CurrentSprite.name;
		}
		if (string.IsNullOrEmpty(this.downSprite))
		{
			this.downSprite = this.upSprite.Replace("up", "down");
		}
	}
	
	/// <summary>
	/// Both enable and disable reset to the up sprite, so a button turned off while held does not
	/// stay drawn down.
	/// </summary>
	public virtual void OnEnable()
	{
		this.OnButtonUp();
		this.uiItem.OnDown += new System.Action(this.OnButtonDown);
		this.uiItem.OnUp += new System.Action(this.OnButtonUp);
		this.uiItem.OnRelease += new System.Action(this.OnButtonUp);
	}
	
	public virtual void OnDisable()
	{
		this.OnButtonUp();
		this.uiItem.OnDown -= new System.Action(this.OnButtonDown);
		this.uiItem.OnUp -= new System.Action(this.OnButtonUp);
		this.uiItem.OnRelease -= new System.Action(this.OnButtonUp);
	}
	
	/// <summary>
	/// While false, neither handler changes the sprite.
	/// </summary>
	public virtual void SetEnable(bool choice)
	{
		this.isEnabled = choice;
	}
	
	public virtual void OnButtonUp()
	{
		if (this.isEnabled && this.upSprite != null)
		{
			this.buttonGraphic.SetSprite(this.upSprite);
		}
	}
	
	public virtual void OnButtonDown()
	{
		if (this.isEnabled && this.downSprite != null)
		{
			this.buttonGraphic.SetSprite(this.downSprite);
		}
	}
	
	public virtual void Start()
	{
	}
}
