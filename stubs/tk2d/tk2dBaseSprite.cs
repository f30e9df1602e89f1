// Stand-in for 2D Toolkit's tk2dBaseSprite: keeps the collection, sprite id or name, colour and scale the game sets; nothing is drawn.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	tk2dSpriteCollectionData collection;
	int id;
	// The sprite shown when the id or name set is not in the collection (blank stand-in collections hold no sprites):
	// unlike 2D Toolkit, which would keep the old sprite, the name set is kept and read back. Replaced, never changed,
	// so copies made by Instantiate don't share changes.
	tk2dSpriteDefinition loose = new tk2dSpriteDefinition();
	Color tint = new Color(1f, 1f, 1f, 1f);
	Vector3 spriteScale = new Vector3(1f, 1f, 1f);

	// A sprite always has a collection in 2D Toolkit's prefabs; one with none set (made in code or a blank placeholder)
	// gets a blank collection when asked.
	public tk2dSpriteCollectionData Collection
	{
		get
		{
			if (collection == null)
				collection = Resources.Load("tk2d/BlankSpriteCollection", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
			return collection;
		}
		set { collection = value; }
	}

	public int spriteId
	{
		get { return id; }
		set { SetSprite(value); }
	}

	public Color color
	{
		get { return tint; }
		set { tint = value; }
	}

	public Vector3 scale
	{
		get { return spriteScale; }
		set { spriteScale = value; }
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (loose != null)
				return loose;
			return collection.inst.spriteDefinitions[id];
		}
	}

	public tk2dSpriteDefinition GetCurrentSpriteDef()
	{
		return CurrentSprite;
	}

	// True when the collection has a sprite of that id.
	public bool SetSprite(int newSpriteId)
	{
		id = newSpriteId;
		bool found = collection != null && collection.inst.spriteDefinitions != null
			&& newSpriteId >= 0 && newSpriteId < collection.inst.spriteDefinitions.Length
			&& collection.inst.spriteDefinitions[newSpriteId] != null;
		loose = found ? null : new tk2dSpriteDefinition();
		return found;
	}

	// True when the collection has a sprite of that name; otherwise the name is kept all the same (see loose).
	public bool SetSprite(string spriteName)
	{
		int found = collection != null ? collection.inst.GetSpriteIdByName(spriteName, -1) : -1;
		if (found >= 0)
		{
			id = found;
			loose = null;
			return true;
		}
		loose = new tk2dSpriteDefinition();
		loose.name = spriteName;
		return false;
	}

	// A null collection keeps the current one.
	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		if (newCollection != null)
			collection = newCollection;
		return SetSprite(spriteName);
	}

	// Local bounds of the sprite mesh: no mesh is built, so they are empty at the sprite's origin.
	public Bounds GetBounds()
	{
		return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
	}
}
