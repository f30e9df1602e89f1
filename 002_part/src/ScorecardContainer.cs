/*
 * Keeps a scorecard on screen until it is tapped. While the component is enabled, its box collider
 * is on and the tk2dUIItem's OnClick calls removeScorecard. That method dispatches remove and
 * unsubscribes, so further taps do nothing until the object is enabled again. alpha forwards to
 * the card's AlphaChannel.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class ScorecardContainer : MonoBehaviour
{
	public Signal0 remove;
	
	public bool hiding;
	public bool isShowing = false;

	private BoxCollider boxCollider;
	public tk2dUIItem screeenTouchListener;
	public AlphaChannel card;

	public ScorecardContainer()
	{
		remove = new Signal0();
	}

	/// <summary>
	/// Unity calls Awake before OnEnable, so both components are cached before OnEnable uses them.
	/// </summary>
	public virtual void Awake()
	{
		screeenTouchListener = this.gameObject.GetComponent<tk2dUIItem> ();
		boxCollider = this.gameObject.GetComponent<BoxCollider> ();
	}

	public virtual void OnEnable()
	{
		boxCollider.enabled = true;
		this.addListener ();
	}
	
	public virtual void OnDisable()
	{
		boxCollider.enabled = false;

		this.removeListener ();
	}
	
	public virtual float alpha {
		get {
			return card.alpha;
		}
		set {
			card.alpha = value;
		}
	}
	
	public virtual void removeScorecard()
	{
		remove.dispatch();
		this.removeListener ();
	}


	private void addListener()
	{
		this.screeenTouchListener.OnClick += this.removeScorecard;
	}
	
	private void removeListener()
	{
		this.screeenTouchListener.OnClick -= this.removeScorecard;
	}
	
	public virtual void dispose()
	{
		
	}
}
