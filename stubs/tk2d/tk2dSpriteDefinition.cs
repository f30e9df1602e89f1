// Stand-in for 2D Toolkit's tk2dSpriteDefinition: one sprite of a collection, known by its name (no mesh or texture data).
using System;

[Serializable]
public class tk2dSpriteDefinition
{
	// Serialized strings are never null in the engine: a blank sprite's name is empty.
	public string name = "";
}
