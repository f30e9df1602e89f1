/*
 * Holds one Audio component; AudioSystem builds one per Audio found at Start.
 */
using System;

[Serializable]
public class AudioNode {
	
	public Audio audio;

	public AudioNode( Audio _audio )
	{
		audio = _audio;
	}
	
}
