/*
 * Shows a text message over a background sprite from the Components/OverlayText prefab and
 * switches to a wide background for long text. initialize must run first, since alpha and
 * showMessage use the fields it fills. It also starts the sprite fully transparent.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class OverlayBitmap
{
	public GameObject overlayGO;
    private AlphaChannel _alpha;

	public tk2dSprite overlay;
	public tk2dTextMesh overlayText;
	private Bounds overlayBounds;
	

	public virtual float alpha
	{
		get	{ return this._alpha.alpha; }
		set	{ this._alpha.alpha = value; }
	}

	public virtual OverlayBitmap initialize()
	{
		overlayGO = (GameObject) Object.Instantiate(Resources.Load("Components/OverlayText",typeof(GameObject)));

        _alpha = overlayGO.GetComponent<AlphaChannel>();
        if (_alpha == null)
            _alpha = overlayGO.AddComponent<AlphaChannel>();

		overlay = overlayGO.GetComponentInChildren<tk2dSprite>();
				
		overlayText = overlayGO.GetComponentInChildren<tk2dTextMesh>();
		overlayText.text = String.Empty;

		overlay.color = new Color(overlay.color.r, overlay.color.g, overlay.color.b, 0);
		overlay.SetSprite("text-overlay");
		
		// The narrow sprite's bounds are kept as the reference for every later width check.
		overlayBounds = overlay.GetBounds();

		return this;
	}

	public virtual void showMessage(String message)
	{                     
		Bounds textBounds = overlayText.GetEstimatedMeshBoundsForString(message);

		overlayText.text = message;

		// Example: with a narrow background 4 units wide, text estimated at 2.5 units exceeds half
		// of 4 and gets the wide sprite.
		if(textBounds.size.x > overlayBounds.size.x/2)
		{
			overlay.SetSprite ("text-overlay-wide");
		}
		else
		{
			overlay.SetSprite ("text-overlay");
		}
	}

}
