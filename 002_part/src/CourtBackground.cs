/*
 * Swaps the court renderer's texture between two textures on each changeEnds; any texture other
 * than data1, null included, becomes data1.
 */
using UnityEngine;

[System.Serializable]
public class CourtBackground : MonoBehaviour {
    public Renderer image;
    public Texture2D data1;
    public Texture2D data2;

    public virtual void changeEnds()
    {
        if(image.material.mainTexture == data1) image.material.mainTexture = data2;
        else image.material.mainTexture = data1;
    }
}
