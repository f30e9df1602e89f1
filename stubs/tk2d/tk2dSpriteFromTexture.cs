// Stand-in for 2D Toolkit's tk2dSpriteFromTexture: keeps the texture and size a sprite is made from; ForceBuild makes no mesh.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class tk2dSpriteFromTexture : MonoBehaviour
{
	public Texture texture;
	public tk2dSpriteCollectionSize spriteCollectionSize = new tk2dSpriteCollectionSize();

	public void ForceBuild()
	{
	}
}
