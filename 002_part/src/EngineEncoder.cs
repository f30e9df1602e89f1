/*
 * Writes an Engine as JSON text of the form {"entities":[{"name":…,"components":[…]}]}, with one
 * item per Transform in the engine's entities snapshot and one per component of that Transform's
 * GameObject, each component written by the CodecManager. One JsonWriter owned by the instance
 * collects all output, and reset clears it before a new engine is written; JsonEngineCodec calls
 * reset before every encodeEngine.
 */
using System;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EngineEncoder
{
	public CodecManager codecManager;

	private JsonWriter engineWriter;

	public EngineEncoder(CodecManager codecManager)
	{
		this.codecManager = codecManager;
		engineWriter = new JsonWriter();
		reset();
	}

	public virtual void reset()
	{
		engineWriter.Reset();
	}

	public virtual string encodeEngine(Engine engine)
	{
		engineWriter.WriteObjectStart();
		engineWriter.WritePropertyName("entities");
		engineWriter.WriteArrayStart();
		for (int i = 0; i < engine.entities.Length; i++)
		{
			Transform entity = engine.entities[i];
			encodeEntity(entity.gameObject);
		}
		engineWriter.WriteArrayEnd();
		engineWriter.WriteObjectEnd();
		return engineWriter.ToString();
	}

	public virtual void encodeEntity(GameObject entity)
	{
		engineWriter.WriteObjectStart();
		engineWriter.WritePropertyName("name");
		engineWriter.Write(entity.name);
		// GetComponents includes the Transform, so every entity's list holds at least that entry,
		// in the order Unity returns the components.
		Component[] components = entity.GetComponents<Component>();
		engineWriter.WritePropertyName("components");
		engineWriter.WriteArrayStart();
		for (int i = 0; i < components.Length; i++)
		{
			Component component = components[i];
			encodeComponent(component);
		}
		engineWriter.WriteArrayEnd();
		engineWriter.WriteObjectEnd();
	}

	public virtual int encodeComponent(Component component)
	{
		codecManager.encodeComponent(component, engineWriter);
		// The result is always 0, whatever the codec wrote.
		return 0;
	}
}
