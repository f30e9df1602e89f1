/*
 * Shows and hides a loading indicator by fading it over 0.1 seconds through a FadeTransition added
 * in Awake, without touching any collider. It also keeps its tk2dCameraAnchor bound to the scene's
 * main camera. It does this once in Awake and again after every level load, because a newly loaded
 * scene can bring a different camera.
 */
using UnityEngine;
using System;

[Serializable]
public class AsyncActivityIndicator : MonoBehaviour {
	
	Transform rotator;
	
	FadeTransition fadeTransition;
	
	public static AsyncActivityIndicator create()
	{	
		return (AsyncActivityIndicator)STUtils.createObject("Components/AsyncActivityIndicator", typeof(AsyncActivityIndicator));
	}
	
	public virtual void Awake ()
	{
		fadeTransition = gameObject.AddComponent<FadeTransition>();
		
		rotator = gameObject.transform.FindChild("Rotator");
		
		updateCamera();
	}

	public virtual void show ()
	{	
		StartCoroutine(fadeTransition.transit(0, 1, .1f, false));
	}
	
	public virtual void hide ()
	{
		StartCoroutine(fadeTransition.transit(1, 0, .1f, false));
	}

	void updateCamera()
	{
		// Assumes a tk2dCameraAnchor is on the same object.
		tk2dCameraAnchor sprite = gameObject.GetComponent<tk2dCameraAnchor>();
		
		GameObject cameraGameObject = null;
		
		GameObject[] goArr = GameObject.FindGameObjectsWithTag("MainCamera");
		
		// Takes the first object tagged MainCamera; when none is found or it has no Camera, the
		// anchor keeps its previous camera.
		if(goArr != null && goArr.Length > 0) 
		{
			cameraGameObject = goArr[0];
		}
		
		if(cameraGameObject != null)
		{
			Camera cam = cameraGameObject.gameObject.GetComponent<Camera>();
			if(cam != null) 
			{
				sprite.AnchorCamera = cam;
			}
		}
	}

	public virtual void OnLevelWasLoaded (int level)
	{
		updateCamera();
	}

	public virtual void OnDestroy ()
	{
		fadeTransition = null;
	}
	
}
