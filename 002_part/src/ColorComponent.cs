/*
 * Keeps one tint on every tk2d sprite, tk2d text mesh and SpriteRenderer that was active below the
 * object at Awake, applying it through the color setter. In the editor, including play mode there,
 * Update reapplies the stored colour every frame, which overrides colours set directly on those
 * children.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class ColorComponent : MonoBehaviour
{
	public Color32 _color;
	private tk2dBaseSprite[] sprites;
	private tk2dTextMesh[] textMeshes;
	private SpriteRenderer[] spriteRenderers;
	public bool applyWhiteOnInit=true;

	public virtual void Awake ()
	{
		// Cached once; children created or activated later are not tinted.
		sprites = gameObject.transform.GetComponentsInChildren<tk2dBaseSprite> ();
		textMeshes = gameObject.transform.GetComponentsInChildren<tk2dTextMesh> ();
		spriteRenderers = gameObject.transform.GetComponentsInChildren<SpriteRenderer> ();
	}

	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{
		if (Application.isEditor)
			color = _color;
	}
	
	public virtual Color32 color
	{
		get { return _color; }
		set
		{
			_color = value;
			
			int i=0;
			for (; i < sprites.Length; i++)
				sprites[i].color = _color;
			
			i=0;
			for (; i < textMeshes.Length; i++)
				textMeshes[i].color = _color;

			i=0;
			for (; i < spriteRenderers.Length; i++)
				spriteRenderers[i].color = _color;
		}
	}

	public virtual void Main ()
	{
	}
}
