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
	}

	public virtual void reset()
	{
	}

	public virtual void decodeEngine(object encodedData, Engine engine)
	{
	}

	/// <summary>
	/// Overlays JSON onto existing entities and never creates any. The data must be a string
	/// holding an "entities" array whose items each have a "name". Items whose name matches no
	/// child are skipped. Escaped quotes are unescaped first, so a doubly escaped payload still
	/// parses.
	/// </summary>
	public virtual void decodeOverEngine(object encodedData, Engine engine)
	{
		EngineDecoder engineDecoder = this;
		string text = encodedData as string;
		text = text.Replace("\\\"", "\"");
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
