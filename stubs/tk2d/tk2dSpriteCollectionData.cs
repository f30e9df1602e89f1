// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: a sprite collection's list of sprite definitions; no texture is loaded.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	// A blank collection (no asset files exist) has no definitions.
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	// The collection of the current platform: the stand-in keeps one set of definitions for every platform.
	public tk2dSpriteCollectionData inst
	{
		get { return this; }
	}

	public int GetSpriteIdByName(string name, int defaultValue)
	{
		if (spriteDefinitions != null)
			for (int i = 0; i < spriteDefinitions.Length; i++)
				if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
					return i;
		return defaultValue;
	}

	// Nothing was loaded for a platform, so there is nothing to drop.
	public void ResetPlatformData()
	{
	}

	public void UnloadTextures()
	{
	}
}
