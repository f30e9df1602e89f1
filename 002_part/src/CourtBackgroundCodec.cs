/*
 * Saves which texture a CourtBackground's image material shows, by texture name, and on load sets
 * the material back to one of the background's two stored textures. A null value is encoded as
 * JSON null, and a null target is skipped.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

#pragma warning disable 1591

[Serializable]
public class CourtBackgroundCodec : IObjectCodec
{
    public virtual object encode(object @object, CodecManager codecManager, JsonWriter jsonWriter)
    {
        CourtBackground background = @object as CourtBackground;
        if (background == null || background.Equals(null))
            codecManager.writeNull(jsonWriter);
        else
        {
            jsonWriter.WriteObjectStart();
            jsonWriter.WriteKeyValue("type", @object.GetType().ToString());
            jsonWriter.WriteKeyValue("image", background.image.material.mainTexture.name);
            jsonWriter.WriteObjectEnd();
        }
        return null;
    }

    public virtual void decodeIntoObject(object target, JsonData @object, CodecManager codecManager)
    {
        CourtBackground background = target as CourtBackground;
        if (background == null || background.Equals(null))
            return;
        // Only an exact match with data1's name selects data1. Any other name, whether data2's or
        // an unknown one, selects data2.
        background.image.material.mainTexture = (string)@object["image"] == background.data1.name ? background.data1 : background.data2;
    }

    /// <summary>
    /// property must name a public field of parent's type, and the object in that field is decoded
    /// in place.
    /// </summary>
    public virtual void decodeIntoProperty(object parent, string property, JsonData @object, CodecManager codecManager)
    {
        decodeIntoObject(parent.GetType().GetField(property).GetValue(parent), @object, codecManager);
    }
}
