/*
 * Writes an object as its type name plus a "properties" array, holding one single-key object for
 * each public field; the CodecManager encodes each field's value. Decoding reads that shape back
 * into an object that already exists. Each entry is matched to a field by name and passed to
 * codecManager.decodeIntoProperty, so nested values recurse through the manager.
 */
using System;
using System.Reflection;
using LitJson;

[Serializable]
public class ReflectionObjectCodec : IObjectCodec {

    public virtual object encode(object @object, CodecManager codecManager, LitJson.JsonWriter jsonWriter){

		Type type = @object.GetType();
		jsonWriter.WriteObjectStart();
		jsonWriter.WritePropertyName("type");
		jsonWriter.Write(type.ToString());
		FieldInfo[] fieldsInfo = type.GetFields();
		jsonWriter.WritePropertyName("properties");
		jsonWriter.WriteArrayStart();
		// A class with fields a and b gives {"type":..., "properties":[{"a":...},{"b":...}]}.
		for(int j=0; j<fieldsInfo.Length; j++){
			FieldInfo field = fieldsInfo[j];
			jsonWriter.WriteObjectStart();
			jsonWriter.WritePropertyName(field.Name);
			codecManager.encodeObject(field.GetValue(@object), jsonWriter);
			jsonWriter.WriteObjectEnd();
		}
		jsonWriter.WriteArrayEnd();
		jsonWriter.WriteObjectEnd();

		return null;
    }

    public virtual void decodeIntoObject(object target, LitJson.JsonData @object, CodecManager codecManager){
		LitJson.JsonData json = (LitJson.JsonData)@object;
		LitJson.JsonData properties = (LitJson.JsonData)json["properties"];

		Type type = target.GetType();
		FieldInfo[] fieldsInfo = type.GetFields();
		FieldInfo currentField = null;
		foreach(LitJson.JsonData prop in properties){
			currentField = null;
			foreach(FieldInfo field in fieldsInfo){
				// The first field whose name is a key of the entry is used; an entry with no
				// matching field is ignored.
				if(prop.Contains(field.Name)){
					currentField = field;
					break;
				}
			} 
			// Entries for fields whose current value is null are skipped, because decoding writes
			// into the object a field already holds.
			if( currentField != null && currentField.GetValue(target) != null){
				codecManager.decodeIntoProperty(target, currentField.Name, prop[currentField.Name]);
			}
		}
    }

    public virtual void decodeIntoProperty(object parent, string property, LitJson.JsonData @object, CodecManager codecManager){
		// Decodes into the object currently stored in the named field, not into parent itself.
		decodeIntoObject( parent.GetType().GetField(property).GetValue(parent), @object, codecManager);
    }
}
