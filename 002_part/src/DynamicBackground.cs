/*
 * Keeps a single coloured background sprite alive across scenes. Instance() returns the cached
 * object, otherwise finds one in the scene or creates it from the prefab. Awake makes the first
 * copy the singleton, places it at z 50 and keeps it across scene loads in play mode. Any later
 * copy with staticBg set hands its sprite and colour to the singleton and shows it, and every
 * later copy destroys itself. setBackgroundColour fades the colour over 0.2 seconds.
 */
using UnityEngine;
using System;
using System.Collections;

[ExecuteInEditMode]
[Serializable]
[RequireComponent(typeof(tk2dSprite))]
public class DynamicBackground : MonoBehaviour
{
    public  tk2dSprite  		sprite;
	public  bool				staticBg;
	public  ColourConfig.Presets	colourPreset;
	[NonSerialized] static DynamicBackground instance;
	
	
    public DynamicBackground()
	{
	}
				
	public virtual void Update()
    {
        // Application.isEditor is also true while playing in the editor. While a preset is set
        // there, this overwrites the colour every frame, including colours set by fades.
        if (Application.isEditor && colourPreset != ColourConfig.Presets.None)
            sprite.color = ColourConfig.presetToColour(colourPreset);
        
    }
	
	public virtual void hide()
	{
		this.gameObject.SetActive(false);
	}
	
	public virtual void show()
	{
		this.gameObject.SetActive(true);
	}
	
	void removeChild()
	{
		if(transform.childCount > 0 )
			Destroy(transform.GetChild(0).gameObject);
	}
	
	public virtual void setBackgroundColour(Color colour)
	{
		show();
		StartCoroutine(	changeBackgroundColour(colour) );
	}
	
	IEnumerator changeBackgroundColour(Color newColour)
	{
		Color oldColour = sprite.color;
		float duartion 		= 0.2f;
		float elapsedTime 	= 0;
		while( elapsedTime <= duartion )
		{
			elapsedTime += Time.deltaTime;
			// Lerp clamps its fraction. Example: at 0.1 seconds the colour is halfway, and from
			// 0.2 seconds on it is the new colour.
			sprite.color = Color.Lerp(oldColour,newColour,elapsedTime/duartion);
			yield return null;
		}
		sprite.color = newColour;
	}
	
	public static DynamicBackground Instance() {
		if (instance == null) {
			// The static field starts null in each session, so the first call searches the scene
			// before creating a new object.
			instance = GameObject.FindObjectOfType(typeof(DynamicBackground)) as DynamicBackground;
			if (instance == null)
				instance = (DynamicBackground)STUtils.createObject("Backgrounds/DynamicBackground" ,typeof(DynamicBackground) ) ;
		}
		return instance;
    }


    public virtual void Awake()
    {
        if (instance == null)
        {
            instance = this;
            instance.transform.localPosition = new Vector3(0f, 0f, 50f);
            instance.sprite = instance.gameObject.GetComponent<tk2dSprite>();
            if(Application.isPlaying)
			   DontDestroyOnLoad(this.gameObject);
        }
        else if(instance!=this)
		{
			// A later copy can only pass on its sprite and colour when staticBg is set. Otherwise
			// it is simply discarded.
			if(staticBg)
			{
				sprite = gameObject.GetComponent<tk2dSprite>();
				instance.sprite.SetSprite(sprite.Collection , sprite.GetCurrentSpriteDef().name);
				instance.sprite.color = sprite.color;
				instance.show();
			}
            Destroy(gameObject);
		}
    }

    public virtual void Main()
    {
    }
}
