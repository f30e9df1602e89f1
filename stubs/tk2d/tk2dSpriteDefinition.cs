// Stand-in for 2D Toolkit's tk2dSpriteDefinition: one sprite of a collection, known by its name (no mesh or texture data).
using System;

[Serializable]
public class tk2dSpriteDefinition
{
	public string name;
}
