/*
 * Holds the parts of a tk2d button. Its second constructor builds one at runtime: a named object
 * with a box collider and a hover-enabled tk2dUIItem, plus a child object holding a sprite.
 */
using UnityEngine;

[System.Serializable]
public class BackButton
{
	public tk2dTextMesh text;
	public tk2dUIItem uiItem;
	public tk2dSprite backGround;
	public GameObject go;
	public GameObject backGroundGo;
	public GameObject textGo;
	
	
	public BackButton()
	{
	}

	public BackButton( string name,  string spriteCollecionName,  string spriteID,  Vector3 size,  Vector3 center)
	{
				go = new GameObject(name);
				
				BoxCollider boxCollider = go.AddComponent<BoxCollider>();
				boxCollider.size = size;
				boxCollider.center = center;
				backGroundGo = new GameObject("ButtonGraphic");
				backGroundGo.transform.parent = go.transform;
				
				uiItem = go.AddComponent<tk2dUIItem>();
				uiItem.isHoverEnabled = true;
				
				backGround = backGroundGo.AddComponent<tk2dSprite>();
				// spriteCollecionName is loaded as a Resources path, and spriteID picks the sprite
				// within that collection.
				tk2dSpriteCollectionData scd = Resources.Load(spriteCollecionName, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
				backGround.SetSprite(scd, spriteID);
				backGround.Build();
				 
				
	}

}
