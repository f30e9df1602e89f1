/*
 * Declares a Unity component whose constructor and Main method are both empty.
 */
using System;
using UnityEngine;

#pragma warning disable 1591

[Serializable]
public class RectangleCodec : MonoBehaviour
{
    public RectangleCodec()
    {
    }

    public virtual void Main()
    {
    }
}
