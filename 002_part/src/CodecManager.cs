/*
 * Maps exact runtime types to IObjectCodec instances and routes the encoding and decoding of plain
 * objects, Unity components and named properties through them. The constructor registers one
 * shared NativeObjectCodec for int, uint, double, string and bool and creates a
 * ReflectionObjectCodec; other types come only through addCustomCodec. A component whose type has
 * no entry falls back to the reflection codec, while a plain object or property without an entry
 * is written as a null marker or left untouched. When decoding, the codec is chosen from the JSON
 * "type" string.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;

[Serializable]
public class CodecManager
{
	/// <summary>
	/// Keyed by exact type: base classes and interfaces are not searched, so a subclass needs its
	/// own entry.
	/// </summary>
	public Dictionary<Type, IObjectCodec> codecs;

	public ReflectionObjectCodec reflectionCodec;

	public CodecManager()
	{
		codecs = new Dictionary<Type, IObjectCodec>();
		NativeObjectCodec native = new NativeObjectCodec();
		addCustomCodec(native, typeof(int));
		addCustomCodec(native, typeof(uint));
		addCustomCodec(native, typeof(double));
		addCustomCodec(native, typeof(string));
		addCustomCodec(native, typeof(bool));
		reflectionCodec = new ReflectionObjectCodec();
	}

	public virtual void addCustomCodec(IObjectCodec codec, Type type)
	{
		// Dictionary.Add throws on a type already present, so registering a type again, even one
		// of the five native types, fails instead of replacing its codec.
		codecs.Add(type, codec);
	}

	public virtual IObjectCodec getCodecForObject(object @object)
	{
		return RuntimeServices.EqualityOperator(@object, null) ? null : getCodecForType(@object.GetType());
	}

	public virtual IObjectCodec getCodecForType(Type type)
	{
		return !codecs.ContainsKey(type) ? null : codecs[type];
	}

	public virtual IObjectCodec getCodecForComponentType(Type type)
	{
		IObjectCodec codecForType = getCodecForType(type);
		return !RuntimeServices.EqualityOperator(codecForType, null) ? codecForType : reflectionCodec;
	}

	[Boo.Lang.DuckTyped]
	public virtual object encodeObject(object obj, JsonWriter jsonWriter)
	{
		IObjectCodec codecForObject = getCodecForObject(obj);
		if (codecForObject != null)
		{
			return codecForObject.encode(obj, this, jsonWriter);
		}
		writeNull(jsonWriter);
		return null;
	}

	public virtual void encodeComponent(Component component, JsonWriter jsonWriter)
	{
		IObjectCodec codecForComponentType = getCodecForComponentType(component.GetType());
		if (codecForComponentType != null)
		{
			codecForComponentType.encode(component, this, jsonWriter);
		}
		else
		{
			writeNull(jsonWriter);
		}
	}

	public virtual void decodeIntoComponent(Component component, JsonData data)
	{
		// Data without a "type" key, such as the null marker from writeNull, leaves the component
		// unchanged.
		if (data.Contains("type"))
		{
			IObjectCodec codecForComponentType = getCodecForComponentType(component.GetType());
			if (codecForComponentType != null)
			{
				codecForComponentType.decodeIntoObject(component, data, this);
			}
		}
	}

	public virtual void decodeIntoProperty(object parent, string propertyName, JsonData encoded)
	{
		if (!(((object)encoded == null) || !encoded.Contains("type")))
		{
			// The "type" string is looked up in every loaded assembly; a name found nowhere has no
			// codec, and the property is left as it is.
			Type type = findType(encoded["type"].GetString());
			IObjectCodec codecForType = (type == null) ? null : getCodecForType(type);
			if (codecForType != null)
			{
				codecForType.decodeIntoProperty(parent, propertyName, encoded, this);
			}
		}
	}

	/// <summary>
	/// The type of the full name an encoder wrote (Type.ToString()), from whichever loaded assembly
	/// has it; null when none has.
	/// </summary>
	public static Type findType(string name)
	{
		Type type = Type.GetType(name);
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			// The ?? keeps the first match: a hit from Type.GetType wins, then assemblies in
			// GetAssemblies order; later iterations change nothing.
			type = type ?? assembly.GetType(name);
		}
		return type;
	}

	public virtual void writeNull(JsonWriter jsonWriter)
	{
		// Null is written as an object whose "value" is the string "null", not as a JSON null, so
		// it carries no "type" and the decoding paths skip it.
		jsonWriter.WriteObjectStart();
		jsonWriter.WriteKeyValue("value", "null");
		jsonWriter.WriteObjectEnd();
	}
}
