/*
 * Repositions every direct child so that a chosen normalized anchor point of the BoxCollider sits
 * at the object's origin. Awake derives the box's original anchor from its center and size, then
 * disables the collider. The anchor setter and Update apply the same offset formula; Update runs
 * it on the first frame and, because of ExecuteInEditMode, on every frame in the editor.
 */
using UnityEngine;
using System;

[Serializable]
[RequireComponent(typeof(BoxCollider))]
[ExecuteInEditMode()]
public class AnchorPoint : MonoBehaviour {
	
	public Vector3 _anchor = new Vector3(0.5f,0.5f,0.5f);
	
	public BoxCollider box;
	
	/// <summary>
	/// Normalized position (0 to 1 per axis) of the point the box is currently centered on.
	/// </summary>
	private Vector3 origAnchor = new Vector3(0.5f,0.5f,0.5f);
	
	private bool isDirty = true;
	
	public virtual void Awake ()
	{
		box = gameObject.GetComponent<BoxCollider>() ;
		// Example: center.x 0.5 and size.x 2 give -(0.5 / 1 / 2) + 0.5 = 0.25.
		origAnchor.x = -(box.center.x / (box.size.x / 2) / 2) + 0.5f;
		origAnchor.y = -(box.center.y / (box.size.y / 2) / 2) + 0.5f;
		box.enabled = false;
		_anchor = origAnchor;
	}
	
	public virtual void OnEnable ()
	{
		
	}
	
	public virtual void Start ()
	{
		
	}
	
	public virtual Vector3 anchor {
		get {
			return _anchor;
		}
		set
		{
			_anchor = value;
			
			foreach(Transform child in transform)
			{
				// With origAnchor.x 0.25, anchor.x 0.5 and size.x 2, the child moves to x = 2 *
				// (0.25 - 0.5) = -0.5; the z coordinate is never changed.
				child.localPosition = new Vector3(box.size.x * (origAnchor.x - _anchor.x), child.localPosition.y, child.localPosition.z);
				
				child.localPosition = new Vector3(child.localPosition.x, box.size.y * (origAnchor.y - _anchor.y), child.localPosition.z);
			}
		}
	}
	
	public virtual void Update ()
	{
		// isDirty lets the first Update apply the offset once outside the editor, and later frames
		// skip it there.
		if(Application.isEditor || isDirty)
		{
			foreach(Transform child in transform)
			{		
				child.localPosition = new Vector3(box.size.x * (origAnchor.x - _anchor.x), child.localPosition.y, child.localPosition.z);
	
				child.localPosition = new Vector3(child.localPosition.x, box.size.y * (origAnchor.y - _anchor.y), child.localPosition.z);
			}
			isDirty = false;
		}
	}

}
