/*
 * Runs a full-screen fade through black between two views, using one persistent, lazily created
 * instance. transit adds the black sprite and starts a coroutine that fades it in and then waits
 * for the caller's midPoint routine. Next it dispatches newViewPrepared with the target view name,
 * fades back out and advances complete. The caller assigns begin, midPoint and complete before
 * calling transit, and the box collider is enabled only while the fade runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BlackFadeTransition : MonoBehaviour
{
	/// <summary>
	/// Seconds left in the current half of the fade; counts down from defaultTransitionTime (0.2).
	/// </summary>
	private double transitionTime;
	private double defaultTransitionTime = .2f;
	private tk2dSprite black;
	private BoxCollider boxCollider;
	[NonSerialized]
	private static BlackFadeTransition instance;
	
	public Signal1 newViewPrepared = new Signal1(typeof(ViewContainer));

	public IEnumerator begin,
					   midPoint,
					   complete;

	public float scale=1;
	public string toViewName;

	/// <summary>
	/// Returns the instance in the scene, or builds one at z -499 with a disabled 200 by 200 box
	/// collider. Only an instance built here gets that collider.
	/// </summary>
	public static BlackFadeTransition Instance()
	{
		if(instance==null)
		{
			instance=FindObjectOfType(typeof(BlackFadeTransition)) as BlackFadeTransition;
			if(instance==null)
			{
				GameObject go = new GameObject("BlackFadeTransition");
				go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y,-499);
				instance = go.AddComponent<BlackFadeTransition>();
				instance.boxCollider=go.AddComponent<BoxCollider>();
				instance.boxCollider.size = new Vector3(200,instance.boxCollider.size.y,instance.boxCollider.size.z);
				instance.boxCollider.size = new Vector3(instance.boxCollider.size.x,200,instance.boxCollider.size.z);
				instance.boxCollider.enabled=false;
			}
		}
		return instance;
	}

	public virtual void Awake()
	{
		if(instance==null)
		{
			instance=this;
			if(instance.transform.childCount!=0)
				Debug.LogError("You should not attach anything to the BlackFadeTransition object. "+
				               "The BlackFadeTransition will not get destroyed between scene switches and any children will persist as well.");
			// The object survives scene loads only in play mode; later duplicates destroy
			// themselves, so one instance drives every transition.
			if(Application.isPlaying)
				DontDestroyOnLoad(gameObject);
		}
		else if(instance!=this)
		{
			Debug.Log ("Discarding unnecessary BlackFadeTransition instance.");
			Destroy(gameObject);
		}
	}
	
	public virtual void transit (string fromView, string toView) 
	{
		toViewName=toView;
		// black must be set here before the coroutine reads its colour; updateScale also uses it,
		// so call updateScale only after transit.
		black=BitmapSprite.AddSprite("SpriteCollections/StickSplash","05_transition",gameObject,scale);
		StartCoroutine (start ());
	}

	public virtual void Update () 
	{
	}
	
	private IEnumerator start ()
	{
		// begin1 is started without waiting, but its body runs synchronously up to yield break, so
		// the collider is on and the sprite is transparent before the first yield.
		StartCoroutine(begin1());
		yield return null;
		yield return StartCoroutine(update1());
		finish1 ();
		yield return null;
		// Unlike begin, midPoint is not null-checked, and the fade stays fully black here until it
		// finishes.
		yield return StartCoroutine(midPoint);
		begin2 ();
		yield return null;
		yield return StartCoroutine(update2());
		finish2 ();
		yield return null;
		StartCoroutine(wrapUp());
	}

	private IEnumerator begin1()
	{
		boxCollider.enabled=true;
		if(begin!=null)
			StartCoroutine(begin);
		transitionTime = defaultTransitionTime;
		black.color = new Color(black.color.r,black.color.g,black.color.b,0);
		yield break;
	}
	
	private IEnumerator update1()
	{
		yield return null;
		while(transitionTime > 0) {
			transitionTime -= Time.deltaTime ;
			// Opacity rises with elapsed time: 0.05 s into 0.2 s leaves 0.15, giving 0.25. The
			// last frame can push the value above 1, which finish1 resets to exactly 1.
			var a = 1 - transitionTime/defaultTransitionTime;
			black.color = new Color(black.color.r,black.color.g,black.color.b,(float)a);
			yield return null;
		} 
	}
	
	private void finish1()
	{
		black.color = new Color(black.color.r,black.color.g,black.color.b,1);
	}

	private IEnumerator midPointReached()
	{
		yield return midPoint;
	}
	
	public virtual void updateScale(float scale)
	{
		this.scale=scale;
		black.scale=Vector3.one*scale;
	}

	private void begin2()
	{
		// Passes the view name to listeners while the screen is fully black.
		newViewPrepared.dispatch(toViewName);
		transitionTime = defaultTransitionTime;
	}
	
	private IEnumerator update2()
	{
		yield return null;
		while(transitionTime > 0) {
			transitionTime -= Time.deltaTime ;
			// Opacity falls with the time left: 0.1 s left gives 0.5. finish2 replaces a negative
			// last value with 0.
			var a = transitionTime/defaultTransitionTime;
			black.color = new Color(black.color.r,black.color.g,black.color.b,(float)a);
			yield return null;
		} 
	}
	
	private void finish2()
	{
		black.color = new Color(black.color.r,black.color.g,black.color.b,0);
		transitionTime = 0;
	}

	IEnumerator wrapUp ()
	{
		// MoveNext runs complete only up to its first yield rather than as a coroutine, and throws
		// if complete is null.
		complete.MoveNext();
		boxCollider.enabled=false;
		yield break;
	}
}
