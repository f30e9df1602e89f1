/*
 * Fades the object's hierarchy between two alpha values over a given duration by driving an
 * AlphaChannel, which it adds on first use. The begin and complete signals bracket each fade.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FadeTransition : MonoBehaviour
{
	public readonly Signal0 begin = new Signal0 ();
	public readonly Signal0 complete = new Signal0 ();
	
	private float defaultTransitionTime = (float)Scorecard.scorecardTransitionTime;
	private float transitionTime;
	private AlphaChannel alphaComponent;
	private bool destroyAtEnd;
	private float startAlpha;
	private float endAlpha;
	
	public virtual IEnumerator transit (float startAlpha, float endAlpha, float duration, bool destroyAtEnd)
	{
		// A new transit cancels a running fade, and that fade's complete never fires.
		StopAllCoroutines ();
		transitionTime = duration;
		defaultTransitionTime = duration;
		alphaComponent = STUtils.AddComponentIfNotAdded(gameObject,typeof(AlphaChannel)) as AlphaChannel;
		this.destroyAtEnd = destroyAtEnd;
		this.startAlpha = startAlpha;
		this.endAlpha = endAlpha;
		StartCoroutine(start ());
		// The returned enumerator is already finished, so yielding it does not wait for the fade;
		// listen to complete instead.
		return new object[0].GetEnumerator();
	}
	
	public virtual void refresh ()
	{
		if (alphaComponent)
			alphaComponent.refresh ();
	}

	IEnumerator start ()
	{
		begin.dispatch();
		
		alphaComponent.alpha = startAlpha;
		yield return null;
		float elapsedTime = 0;
		while (elapsedTime < transitionTime)
		{
			// Linear in elapsed time: fading 0 to 1 over 0.5 s gives 0.5 after 0.25 s. With a
			// duration of 0 the loop is skipped and endAlpha applies after one frame.
			alphaComponent.alpha = Mathf.Lerp (startAlpha, endAlpha, elapsedTime / transitionTime);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		alphaComponent.alpha = endAlpha;
		elapsedTime = transitionTime;
		complete.dispatch();
		if (destroyAtEnd)
			Destroy (gameObject);
	}
}
