/*
 * Creates a tk2d sprite from a sprite collection loaded through Resources. The constructors go
 * through init and place it on a new named GameObject. AddSprite places it on an existing object
 * and reuses a tk2dSprite already there. init multiplies the given scale by ScreenSize.scale,
 * while AddSprite applies the scale as given, so the same value can size the two paths
 * differently. dispose destroys the object, disables the sprite and unloads the collection's
 * textures.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class BitmapSprite : Disposable
{

	public tk2dSprite image;
	public GameObject entity;
	public tk2dSpriteCollectionData spriteCollectionData;

	public BitmapSprite(String spriteCollecionName , String spriteName, String gameObjectName) 
	{
		init(spriteCollecionName, spriteName, 1, gameObjectName);
	}

	//should be used when the scale is not 1
	public BitmapSprite(String spriteCollecionName , String spriteName , double scale, String gameObjectName) 
	{
		init(spriteCollecionName, spriteName , scale , gameObjectName);
	}

	public static tk2dSprite AddSprite(String spriteCollecionName, String spriteName, GameObject gameObject)
	{
		return AddSprite(spriteCollecionName, spriteName, gameObject, 1f);
	}


	public static tk2dSprite AddSprite(String spriteCollecionName, String spriteName, GameObject gameObject, double scale)
	{
		tk2dSpriteCollectionData _spriteCollectionData = Resources.Load(spriteCollecionName, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		tk2dSprite _image = gameObject.GetComponent<tk2dSprite>();

		if(!_image) _image = gameObject.AddComponent<tk2dSprite>();
	

		_image.SetSprite(_spriteCollectionData, spriteName);
		_image.Build();
        _image.scale = new Vector3((float)scale, (float)scale, 1);
        return _image;
	}

	/// <summary>
	/// Example: scale 2 with ScreenSize.scale 1.5 gives a sprite scale of (3, 3, 1); z stays 1.
	/// </summary>
	public virtual void init(String spriteCollecionName , String spriteName , double scale, String name)
	{

		// The scale is multiplied by screen scale before it is applied to the sprite.
		scale *= ScreenSize.scale;

		spriteCollectionData = Resources.Load(spriteCollecionName, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		entity = new GameObject();
		entity.name = name;
		image = entity.AddComponent<tk2dSprite>();
		

		image.SetSprite(spriteCollectionData, spriteName);
		image.Build();
		image.scale = new Vector3((float)scale, (float)scale, 1);
	}

	/// <summary>
	/// The boxed index is unboxed to an int through Boo's runtime services. It is then used as the
	/// sprite id within the current collection.
	/// </summary>
	public virtual void changeSpriteImage(object imageIndex)
	{
		image.spriteId = RuntimeServices.UnboxInt32(imageIndex);
	}
	
	
	public virtual void dispose()
    {
        // Object.Destroy takes effect at the end of the frame, so the sprite is also disabled to
        // hide it at once.
        GameObject.Destroy(entity);
        if (image)
            image.enabled = false;

        if (spriteCollectionData)
        {
            spriteCollectionData.UnloadTextures();
            spriteCollectionData.ResetPlatformData();
            spriteCollectionData = null;
        }

	}
	
}
