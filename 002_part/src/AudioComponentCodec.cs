/*
 * Writes an Audio object's volume and currentVolume to JSON next to its runtime type name, and
 * reads those two numbers back into an existing Audio. A null value is encoded as JSON null
 * through the codec manager, and a null decode target is skipped.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using UnityEngine;

#pragma warning disable 1591

[Serializable]
public class AudioComponentCodec : IObjectCodec
{
    public virtual object encode(object @object, CodecManager codecManager, JsonWriter jsonWriter)
    {
        Audio audio = @object as Audio;
        if (audio == null || audio.Equals(null))
            codecManager.writeNull(jsonWriter);
        else
        {
            jsonWriter.WriteObjectStart();
            jsonWriter.WriteKeyValue("type", @object.GetType().ToString());
            jsonWriter.WriteKeyValue("volume", audio.volume);
            jsonWriter.WriteKeyValue("currentVolume", audio.currentVolume);
            jsonWriter.WriteObjectEnd();
        }
        return null;
    }

    public virtual void decodeIntoObject(object target, JsonData @object, CodecManager codecManager)
    {
        Audio audio = target as Audio;
        if (audio == null || audio.Equals(null))
            return;
        // Both keys must be present in the JSON, and no other Audio state is changed.
        audio.volume = (double)@object["volume"];
        audio.currentVolume = (double)@object["currentVolume"];
    }

    /// <summary>
    /// property must name a public field of parent's type. The object that field holds is updated
    /// in place, and the field itself is never reassigned.
    /// </summary>
    public virtual void decodeIntoProperty(object parent, string property, JsonData @object, CodecManager codecManager)
    {
        decodeIntoObject(parent.GetType().GetField(property).GetValue(parent), @object, codecManager);
    }
}
