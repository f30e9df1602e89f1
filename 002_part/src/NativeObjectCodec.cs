using System;
using System.Reflection;
using UnityEngine;
using LitJson;

/// <summary>
/// Writes the object as a {type, value} pair and leaves the value itself to LitJson's writer, so
/// only types that writer accepts can be encoded.
/// </summary>
[Serializable]
public class NativeObjectCodec : IObjectCodec
{

    public NativeObjectCodec()
    {
    }

    public virtual object encode(object @object, CodecManager codecManager, LitJson.JsonWriter jsonWriter){

		jsonWriter.WriteObjectStart();
		jsonWriter.WritePropertyName("type");
		jsonWriter.Write(@object.GetType().ToString());
		jsonWriter.WritePropertyName("value");
		jsonWriter.Write(@object);
		jsonWriter.WriteObjectEnd();
		return null;
    }

    public virtual void decodeIntoObject(object target, LitJson.JsonData @object, CodecManager codecManager){
		UnityEngine.Debug.LogException(new System.Exception("NativeObjectCodec : decodeIntoObject"));
    }

    public virtual void decodeIntoProperty(object parent, string property, LitJson.JsonData @object, CodecManager codecManager){

		// Sets a public field by name from the "value" entry, converted to the field's type (JSON
		// reads a uint back as an int); a missing field makes GetField return null and the call throws.
		FieldInfo field = parent.GetType().GetField(property);
		field.SetValue(parent, Convert.ChangeType(@object["value"].GetObject(), field.FieldType));
    }
}
