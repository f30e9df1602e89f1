/*
 * Encodes any value as JSON null, and its decode methods leave the target unchanged.
 */
using LitJson;
using System;
using UnityEngine;

#pragma warning disable 1591

[Serializable]
public class NullCodec : IObjectCodec
{
    public virtual object encode(object @object, CodecManager codecManager, JsonWriter jsonWriter)
    {
        // The cast selects Write's string overload, because a bare null would match several
        // overloads.
        jsonWriter.Write(null as string);
        return null;
    }

    public virtual void decodeIntoObject(object target, JsonData @object, CodecManager codecManager)
    {
    }

    public virtual void decodeIntoProperty(object parent, string property, JsonData @object, CodecManager codecManager)
    {
    }
}
