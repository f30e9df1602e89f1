/*
 * Fades a whole object hierarchy by pushing one alpha value onto every collected tk2d sprite, tk2d
 * text mesh, SpriteRenderer, CCText and explicitly added Renderer, and on to nested AlphaChannel
 * components, which repeat this for their own lists. Collection happens in Awake and again on
 * refresh. The alpha setter only walks these cached lists, so objects created later are ignored
 * until refresh or an add call. Start applies the serialized value once, and in the editor outside
 * play mode every Update applies it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class AlphaChannel : MonoBehaviour
{
	/// <summary>
	/// Inspector value; the setter writes through to it, and in edit mode Update pushes it out
	/// every frame.
	/// </summary>
	[Range(0, 1)]
	public float _alpha;
	/// <summary>
	/// Edit-mode checkbox that acts as a one-shot: Update clears it and rebuilds the cached lists.
	/// </summary>
	public bool _refresh;
	private List<tk2dBaseSprite> sprites;
	private List<tk2dTextMesh> textMeshes;
	private List<SpriteRenderer> spriteRenderers;
	private List<CCText> ccTextMeshes;
	/// <summary>
	/// Nested channels, which receive the same alpha and forward it to their own collections.
	/// </summary>
	private List<AlphaChannel> alphaChannels;
	/// <summary>
	/// Filled only through add(Renderer); the alpha setter tints their shared material.
	/// </summary>
	private List<Renderer> renderers;
	
	/// <summary>
	/// Lists are created here rather than in Awake because a descendant's Awake may add itself to
	/// this channel's list before this channel's own Awake has run.
	/// </summary>
	public AlphaChannel ()
	{
		sprites = new List<tk2dBaseSprite> ();
		textMeshes = new List<tk2dTextMesh> ();
		spriteRenderers = new List<SpriteRenderer> ();
		ccTextMeshes = new List<CCText> ();
		alphaChannels = new List<AlphaChannel> ();
		renderers = new List<Renderer> ();
	}

	public virtual void Awake ()
	{
		//if any ancestor components are an AlphaChannel then add this channel to the ancestor's children list
		AlphaChannel[] ancesorAlphaComponents = gameObject.transform.GetComponentsInParent<AlphaChannel>();
		// GetComponentsInParent includes this object's own components, so the comparison stops the
		// channel from registering with itself.
		for(int i=0;i < ancesorAlphaComponents.Length;i++)
			if (ancesorAlphaComponents[i]!=this)
				ancesorAlphaComponents[i].alphaChannels.Add (this);
		add (gameObject);
	}

	public virtual void Update ()
	{
		// This runs only while editing scenes; during play the value changes only through the
		// alpha setter.
		if (Application.isEditor && !Application.isPlaying)
		{
			if (_refresh)
			{
				_refresh = false;
				refresh ();
			}
			alpha = _alpha;
		}
	}

	/// <summary>
	/// Collects from go and its active descendants, since GetComponentsInChildren without arguments
	/// skips inactive objects. Results are appended to the existing lists without removing
	/// duplicates. Channels found below are registered as nested channels unless they sit on this
	/// channel's own GameObject. Returns this so that calls can be chained.
	/// </summary>
	public virtual AlphaChannel add (GameObject go)
	{
		sprites.AddRange (new List<tk2dBaseSprite>(go.transform.GetComponentsInChildren<tk2dBaseSprite> ()));
		textMeshes.AddRange (new List<tk2dTextMesh>(go.transform.GetComponentsInChildren<tk2dTextMesh> ()));
		spriteRenderers.AddRange (new List<SpriteRenderer>(go.transform.GetComponentsInChildren<SpriteRenderer> ()));
		ccTextMeshes.AddRange (new List<CCText>(go.transform.GetComponentsInChildren<CCText> ()));
		AlphaChannel[] children = go.transform.GetComponentsInChildren<AlphaChannel> ();
		for (int i=0; i < children.Length; i++)
			if (children [i].gameObject != gameObject)
				alphaChannels.Add (children [i]);
		return this;
	}
	
	public virtual AlphaChannel add (Renderer renderer)
	{
		renderers.Add (renderer);
		return this;
	}
	
	public virtual AlphaChannel add (AlphaChannel alphaChannel)
	{
		alphaChannels.Add (alphaChannel);
		return this;
	}

	public virtual void Start ()
	{
		alpha = _alpha;
	}

	public virtual float alpha
	{
		get { return _alpha; }
		set
		{
			_alpha = value;

			int i=0;
			for (; i < sprites.Count; i++)
				sprites[i].color = new Color(sprites[i].color.r,sprites[i].color.g,sprites[i].color.b,_alpha);
			
			i=0;
			for (; i < textMeshes.Count; i++)
				textMeshes[i].color = new Color(textMeshes[i].color.r,textMeshes[i].color.g,textMeshes[i].color.b,_alpha);

			i=0;
			for (; i < spriteRenderers.Count; i++)
				spriteRenderers[i].color = new Color(spriteRenderers[i].color.r,spriteRenderers[i].color.g,spriteRenderers[i].color.b,_alpha);
			
			i=0;
			// sharedMaterial is shared by every renderer that uses it, so this changes the tint of
			// all of them, not only the listed one.
			for (; i < renderers.Count; i++)
				renderers[i].sharedMaterial.color = new Color(renderers[i].sharedMaterial.color.r,renderers[i].sharedMaterial.color.g,renderers[i].sharedMaterial.color.b,_alpha);

			i=0;
			// Unity's overloaded null check also skips nested channels whose objects were
			// destroyed.
			for (; i < alphaChannels.Count; i++)
				if (alphaChannels[i] != null)
					alphaChannels[i].alpha = _alpha;
			
			i=0;
			for (; i < ccTextMeshes.Count; i++)
			{
				ccTextMeshes[i].Color = new Color(ccTextMeshes[i].Color.r,ccTextMeshes[i].Color.g,ccTextMeshes[i].Color.b,_alpha);
				// Text with a shadow generator gets its shadow alpha scaled into 0 to 0.2; for
				// example, alpha 0.5 gives 0.1.
				HelveticaBoldWithShadowFontGenerator shadowGen = ccTextMeshes[i].gameObject.GetComponent<HelveticaBoldWithShadowFontGenerator>();
				if (shadowGen)
					shadowGen.updateShadowColourAlphaOnly(Mathf.Lerp(0,.2f,_alpha));
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the caches from the current hierarchy; call this after children are added or
	/// removed so that later alpha changes reach them. Renderers and channels added by hand are
	/// dropped.
	/// </summary>
	public virtual void refresh ()
	{
		clearAll ();
		add (gameObject);
	}
	
	public virtual void OnDestroy ()
	{
		clearAll ();
		sprites = null;
		textMeshes = null;
		spriteRenderers = null;
		ccTextMeshes = null;
		renderers = null;
		alphaChannels = null;
	}
	
	private void clearAll ()
	{
		sprites.Clear ();
		textMeshes.Clear ();
		spriteRenderers.Clear ();
		ccTextMeshes.Clear ();
		renderers.Clear ();
		alphaChannels.Clear ();
	}

	public virtual void Main ()
	{
	}
}
