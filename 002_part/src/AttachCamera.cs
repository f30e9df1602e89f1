/*
 * On each enable, including in the editor, points the tk2dCameraAnchor at the ScreenCamera of the
 * Main Camera object's tk2dCamera.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[RequireComponent(typeof(tk2dCameraAnchor))]
[ExecuteInEditMode]
[Serializable]
public class AttachCamera : MonoBehaviour
{
	public virtual void OnEnable()
	{
		tk2dCameraAnchor anchor = gameObject.GetComponent<tk2dCameraAnchor>();
		anchor.AnchorCamera = GameObject.Find("Main Camera").GetComponent<tk2dCamera>().ScreenCamera;
	}
}
