/*
 * Fades its own object's hierarchy from opaque to transparent over 0.2 s. It first waits for the
 * caller's begin routine and afterwards for complete; neither is null-checked before it is run.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FadeUnderTransition : MonoBehaviour
{
	private double defaultTransitionTime = .2f;
	public IEnumerator begin,
						complete;
	private string fromView,toView;
	private double transitionTime;
	private AlphaChannel toViewAlpha;

	public virtual void Awake ()
	{
		// On an active object, AddComponent runs AlphaChannel's Awake at once, so children added
		// later are not faded.
		toViewAlpha=gameObject.AddComponent<AlphaChannel> ();
	}

	public virtual void transit (string from, string to)
	{
		fromView=from;
		toView=to;
		StartCoroutine(start ());
	}
	
	public virtual IEnumerator start ()
	{
		yield return StartCoroutine(beginFunc());
		yield return null;
		transitionTime = defaultTransitionTime;
		yield return StartCoroutine(update());
		finish ();
		yield return null;
		yield return StartCoroutine(wrapUp());
	}

	private IEnumerator beginFunc()
	{
		toViewAlpha.alpha = 1;
		yield return StartCoroutine(begin);
	}

	private IEnumerator update()
	{
		while(transitionTime > 0) {
			transitionTime -= Time.deltaTime ;
			// Time left over total time: 0.05 s left gives 0.25. finish then sets the final value
			// to exactly 0.
			toViewAlpha.alpha = (float)(transitionTime/defaultTransitionTime);
			yield return null;
		} 
	}
	
	private void finish()
	{
		toViewAlpha.alpha = 0;
	}

	IEnumerator wrapUp ()
	{
		yield return StartCoroutine(complete);
	}
}
