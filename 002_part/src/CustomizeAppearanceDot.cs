/*
 * One node of the selection ring: next and prev link its neighbours, and data is the value it
 * represents. Awake finds the child "Selected", whose active state is the selected flag, and the
 * child "Dot", whose sprite takes the colour. The color setter casts to Color, so it needs a boxed
 * Color.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomizeAppearanceDot : MonoBehaviour 
{
    GameObject selectedGO;
	tk2dSprite dotSprite;
    public CustomizeAppearanceDot next;
    public CustomizeAppearanceDot prev;
    public System.Object data;

    public CustomizeAppearanceDot()
    {

    }
    public virtual void Awake()
    {
        if (prev == null || next == null)
            Debug.LogError("next or prev of the customize control is not set");
        selectedGO = gameObject.transform.FindChild("Selected").gameObject;
		dotSprite = gameObject.transform.FindChild("Dot").GetComponent<tk2dSprite>();
    }

    public virtual bool selected
    {
        get{ return selectedGO.active; }
        set { selectedGO.SetActive(value); }
    }

	public virtual System.Object color
	{
		set { dotSprite.color = (Color)value; }
	}
}
