// Stand-in for 2D Toolkit's tk2dSpriteCollectionSize: the pixels-per-meter size a sprite is built at.
using System;

[Serializable]
public class tk2dSpriteCollectionSize
{
	float pixelsPerMeter = 100f;

	public static tk2dSpriteCollectionSize PixelsPerMeter(float pixelsPerMeter)
	{
		tk2dSpriteCollectionSize s = new tk2dSpriteCollectionSize();
		s.pixelsPerMeter = pixelsPerMeter;
		return s;
	}
}
