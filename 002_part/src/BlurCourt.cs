/*
 * Sets up the court background and its blurred layer. Start sizes ScreenSize from the tk2d
 * camera's target resolution and builds a CourtBackgroundCreator on the venue. It then subscribes
 * initialise1 to _courtBackgroundCreated and calls createDisplays. initialise1 moves the blur
 * layer to z = -10, hides it and turns on both blur sprites; blur then flips the layer's
 * visibility.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Object = System.Object;
using Array = Boo.Lang.List;

[Serializable]
public class BlurCourt : MonoBehaviour
{
	internal Signal1 _courtBackgroundCreated;
	
	public VenueConfig venue;
	
	public CourtBackgroundCreator bgCreator;

	public BlurCourt()
	{
		this._courtBackgroundCreated = new Signal1(typeof(bool));
		
		this.venue = new VenueConfig();
	}
		
	public virtual void Start()
	{
		tk2dCamera camera = GameObject.Find("Main Camera").GetComponent<tk2dCamera>();
		double width = camera.TargetResolution.x;
		double height = camera.TargetResolution.y;
		ScreenSize.init((float)width, (float)height);

		this.bgCreator = new CourtBackgroundCreator(this.venue);
		// Subscribing before createDisplays puts initialise1 in the list, in case the signal is
		// dispatched during that call.
		this._courtBackgroundCreated.add(new CallableDelegate((Action)this.initialise1));
		this.bgCreator.createDisplays();
	}
	
	public virtual void initialise1()
	{
		int depth = -10;
		
		Vector3 pos = this.bgCreator.blurDisplayObjects.gameObject.transform.localPosition;
		pos.z = depth;

		this.bgCreator.blurDisplayObjects.gameObject.transform.localPosition = pos;

		this.bgCreator.blurDisplayObjects.SetActive(false);
		
		this.bgCreator.blur1.SetActive(true);
		this.bgCreator.blur2.SetActive(true);		
	}

	public virtual void blur()
	{
		// Reads activeInHierarchy, so a layer whose parent is inactive counts as hidden and is set
		// active.
		this.bgCreator.blurDisplayObjects.SetActive(!this.bgCreator.blurDisplayObjects.activeInHierarchy);
	}
}
