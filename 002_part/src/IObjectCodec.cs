/*
 * Codec contract: encode writes JSON, and the decode methods write JSON values back into an
 * existing object or named field.
 */
using LitJson;

#pragma warning disable 1591

public interface IObjectCodec
{
    object encode(object @object, CodecManager codecManager, JsonWriter jsonWriter);

    void decodeIntoObject(object target, JsonData @object, CodecManager codecManager);

    void decodeIntoProperty(object parent, string property, JsonData @object, CodecManager codecManager);
}
