/*
 * Shows and hides a loading indicator by fading it in and out over 0.1 seconds, using a
 * FadeTransition added in Awake. The indicator's BoxCollider is switched on when a show fade
 * begins and switched off only once a hide fade completes, so the collider stays active for the
 * whole time the indicator is visible.
 */
using UnityEngine;
using System;

[Serializable]
public class ActivityIndicator : MonoBehaviour {

	Transform rotator;

	FadeTransition fadeTransition;

	public static ActivityIndicator create()
	{	
		return (ActivityIndicator)STUtils.createObject("Components/ActivityIndicator", typeof(ActivityIndicator));
	}

	public virtual void Awake ()
	{
		fadeTransition = gameObject.AddComponent<FadeTransition>();
		
		rotator = gameObject.transform.FindChild("Rotator");
	}

	public virtual void show ()
	{
		// Registered with addOnce, so the handler is attached for this one fade and show must be
		// called again to re-enable the collider.
		fadeTransition.begin.addOnce(delegate{
			gameObject.GetComponent<BoxCollider>().enabled = true;
		});
		
		StartCoroutine(fadeTransition.transit(0, 1, .1f, false));
	}

	public virtual void hide ()
	{
		// Disabling waits for the complete event rather than begin, so the collider keeps its
		// effect until the fade-out has finished.
		fadeTransition.complete.addOnce(delegate{
			gameObject.GetComponent<BoxCollider>().enabled = false;
		});
		
		StartCoroutine(fadeTransition.transit(1, 0, .1f, false));
	}

	public virtual void OnDestroy ()
	{
		fadeTransition = null;
	}

}
