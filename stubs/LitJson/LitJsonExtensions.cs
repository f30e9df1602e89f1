// Additions to the LitJson package: the JsonWriter/JsonData members the game's codecs call that stock LitJson lacks (or hides as explicit interface members).
// Global namespace, not LitJson: some callers (NativeObjectCodec, ReflectionObjectCodec) name LitJson types fully and import no LitJson namespace.
using System;
using System.Collections;
using LitJson;

public static class LitJsonExtensions
{
	/// <summary>Writes "key": value inside the object being written.</summary>
	public static void WriteKeyValue(this JsonWriter writer, string key, string value)
	{
		writer.WritePropertyName(key);
		writer.Write(value);
	}

	public static void WriteKeyValue(this JsonWriter writer, string key, int value)
	{
		writer.WritePropertyName(key);
		writer.Write(value);
	}

	public static void WriteKeyValue(this JsonWriter writer, string key, double value)
	{
		writer.WritePropertyName(key);
		writer.Write(value);
	}

	public static void WriteKeyValue(this JsonWriter writer, string key, bool value)
	{
		writer.WritePropertyName(key);
		writer.Write(value);
	}

	/// <summary>Writes any value: null, numbers, strings and booleans as themselves, anything else the way JsonMapper.ToJson writes it.
	/// A NaN or infinite number, which JSON has no literal for, is written as its invariant string ("NaN"), which reads back as the number.</summary>
	public static void Write(this JsonWriter writer, object value)
	{
		if ((value is double && !double.IsFinite((double)value)) || (value is float && !float.IsFinite((float)value)))
		{
			writer.Write(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
			return;
		}
		JsonMapper.ToJson(value, writer);
	}

	/// <summary>The string the data holds (throws InvalidOperationException when it holds no string).</summary>
	public static string GetString(this JsonData data)
	{
		return ((IJsonWrapper)data).GetString();
	}

	/// <summary>The plain value the data holds (string, int, long, double or bool); an object or array gives the data itself.</summary>
	public static object GetObject(this JsonData data)
	{
		IJsonWrapper wrapper = data;
		switch (data.GetJsonType())
		{
			case JsonType.String: return wrapper.GetString();
			case JsonType.Int: return wrapper.GetInt();
			case JsonType.Long: return wrapper.GetLong();
			case JsonType.Double: return wrapper.GetDouble();
			case JsonType.Boolean: return wrapper.GetBoolean();
			case JsonType.None: return null;
			default: return data;
		}
	}

	/// <summary>Whether the data is an object having the key.</summary>
	public static bool Contains(this JsonData data, object key)
	{
		return key != null && data.IsObject && data.ContainsKey(key.ToString());
	}
}
