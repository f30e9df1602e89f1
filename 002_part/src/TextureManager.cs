/// <summary>
/// Texture keeper of the animation creator (uniSWF animations); the creator makes one, nothing
/// asks it for a texture.
/// </summary>
[System.Serializable]
public class TextureManager
{
}
