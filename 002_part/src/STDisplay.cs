/*
 * Unity component holding a display object, its shadow, and visibility and update flags.
 */
using System;
using UnityEngine;

[Serializable]
public class STDisplay : MonoBehaviour
{
    public GameObject displayObject;

    public GameObject shadow;

    public bool noUpdate;

    public bool visible;
    public STDisplay()
    {
        visible = true;
    }

    /// <summary>
    /// Only sets the flag; neither referenced GameObject is shown or changed here.
    /// </summary>
    public virtual void setVisible()
    {
        visible = true;
    }
}
