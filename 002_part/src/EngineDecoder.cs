using System;
using System.Collections;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EngineDecoder
{
	private CodecManager codecManager;

	private UnityScript.Lang.Array componentMap;

	private UnityScript.Lang.Array encodedComponentMap;

	private JsonData encodedJson;

	public EngineDecoder(CodecManager codecManager)
	{
		this.codecManager = codecManager;
		reset();
	}

	public virtual void reset()
	{
		componentMap = new UnityScript.Lang.Array();
		encodedComponentMap = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Builds a new entity under the engine for each item of the "entities" array, named as stored,
	/// with a component of each stored "type"; the components are filled once every entity exists.
	/// Items without a type (null placeholders, NullCodec entries) are skipped.
	/// </summary>
	public virtual void decodeEngine(object encodedData, Engine engine)
	{
		string text = encodedData as string;
		encodedJson = JsonMapper.ToObject(text);
		JsonData entities = encodedJson["entities"];
		for (int i = 0; i < entities.Count; i++)
		{
			engine.addEntity(decodeEntity(entities[i]));
		}
		for (int i = 0; i < componentMap.length; i++)
		{
			codecManager.decodeIntoComponent((Component)componentMap[i], (JsonData)encodedComponentMap[i]);
		}
		// The engine keeps a snapshot of its children; setting the parent again takes in the new ones.
		engine.entityParent = engine.entityParent;
	}

	private Transform decodeEntity(JsonData encodedEntity)
	{
		GameObject entity = new GameObject(encodedEntity["name"].GetString());
		JsonData components = encodedEntity["components"];
		for (int i = 0; i < components.Count; i++)
		{
			JsonData encodedComponent = components[i];
			Type type = (encodedComponent == null || !encodedComponent.Contains("type")) ? null : CodecManager.findType(encodedComponent["type"].GetString());
			if (type == null || !typeof(Component).IsAssignableFrom(type))
			{
				continue;
			}
			// A component already there (the Transform, or one added by RequireComponent) is used once.
			Component component = entity.GetComponent(type);
			if (!component || ((IList)componentMap).Contains(component))
			{
				component = entity.AddComponent(type);
			}
			if (component)
			{
				componentMap.Add(component);
				encodedComponentMap.Add(encodedComponent);
			}
		}
		return entity.transform;
	}

	/// <summary>
	/// Overlays JSON onto existing entities and never creates any. The data must be a string
	/// holding an "entities" array whose items each have a "name". Items whose name matches no
	/// child are skipped. The text is parsed as the encoder wrote it, so quotes escaped in names and
	/// string fields stay escaped.
	/// </summary>
	public virtual void decodeOverEngine(object encodedData, Engine engine)
	{
		EngineDecoder engineDecoder = this;
		string text = encodedData as string;
		encodedJson = JsonMapper.ToObject(text);
		JsonData obj = encodedJson["entities"];
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(obj);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is JsonData))
			{
				current = RuntimeServices.Coerce(current, typeof(JsonData));
			}
			JsonData encodedEntity = (JsonData)current;
			string @string = encodedEntity["name"].GetString();
			UnityRuntimeServices.Update(enumerator, encodedEntity);
			Transform entityByName = engine.getEntityByName(@string);
			if (entityByName)
			{
				engineDecoder.overlayEntity(entityByName, encodedEntity);
				UnityRuntimeServices.Update(enumerator, encodedEntity);
			}
		}
	}

	/// <summary>
	/// Each non-null entry is matched by its "type" string to the first component of that type on
	/// the GameObject. Entries with no such component are skipped.
	/// </summary>
	private void overlayEntity(Transform entity, JsonData encodedEntity)
	{
		JsonData obj = encodedEntity["components"];
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(obj);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is JsonData))
			{
				current = RuntimeServices.Coerce(current, typeof(JsonData));
			}
			JsonData encodedComponent = (JsonData)current;
			if (RuntimeServices.EqualityOperator(encodedComponent, null))
			{
				continue;
			}
			string @string = encodedComponent["type"].GetString();
			UnityRuntimeServices.Update(enumerator, encodedComponent);
			Component component = entity.gameObject.GetComponent(@string);
			if ((bool)component)
			{
				codecManager.decodeIntoComponent(component, encodedComponent);
				UnityRuntimeServices.Update(enumerator, encodedComponent);
			}
		}
	}
}
