/*
 * Treats the direct children of a parent Transform as entities. Setting entityParent copies the
 * current children into an array, which entities returns as is; children added later, including
 * through addEntity, appear only after entityParent is set again. Name lookup uses Transform.Find
 * on the parent.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Engine
{
	private Transform _entityParent;

	private Transform[] _entities;

	public virtual Transform[] entities => _entities;

	public virtual Transform entityParent
	{
		get
		{
			return _entityParent;
		}
		set
		{
			_entityParent = value;
			_entities = null;
			_entities = new Transform[_entityParent.childCount];
			int num = 0;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(_entityParent.transform);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (!(current is Transform))
				{
					current = RuntimeServices.Coerce(current, typeof(Transform));
				}
				Transform item = (Transform)current;
				_entities[num++] = item;
				UnityRuntimeServices.Update(enumerator, item);
			}
		}
	}

	/// <summary>
	/// Leaves the parent null, so getEntityByName and addEntity need entityParent set first.
	/// </summary>
	public Engine()
	{
	}

	public Engine(Transform entityParent)
	{
		this.entityParent = entityParent;
	}

	public virtual Transform getEntityByName(string name)
	{
		return _entityParent.Find(name);
	}

	public virtual void addEntity(Transform entity)
	{
		entity.parent = _entityParent;
	}
}
