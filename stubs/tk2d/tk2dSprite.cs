// Stand-in for 2D Toolkit's tk2dSprite: the sprite component (state in tk2dBaseSprite); Build makes no mesh.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class tk2dSprite : tk2dBaseSprite
{
	public void Build()
	{
	}
}
