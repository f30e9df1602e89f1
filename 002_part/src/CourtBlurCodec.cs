/*
 * Records which of a CourtBlur's two overlay renderers sits in the overlay slot, by GameObject
 * name, along with the blurred flag. On load it restores the slot order and the flag.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using UnityEngine;

#pragma warning disable 1591

[Serializable]
public class CourtBlurCodec : IObjectCodec
{
    public virtual object encode(object @object, CodecManager codecManager, JsonWriter jsonWriter)
    {
        CourtBlur courtBlur = @object as CourtBlur;
        if (courtBlur == null || courtBlur.Equals(null))
            codecManager.writeNull(jsonWriter);
        else
        {
            jsonWriter.WriteObjectStart();
            jsonWriter.WriteKeyValue("type", @object.GetType().ToString());
            jsonWriter.WriteKeyValue("overlay", courtBlur.overlay.gameObject.name);
            jsonWriter.WriteKeyValue("overlay2", courtBlur.overlay2.gameObject.name);
            jsonWriter.WriteKeyValue("blurred", courtBlur.blurred);
            jsonWriter.WriteObjectEnd();
        }
        return null;
    }

    public virtual void decodeIntoObject(object target, JsonData @object, CodecManager codecManager)
    {
        CourtBlur courtBlur = target as CourtBlur;
        if (courtBlur == null || courtBlur.Equals(null))
            return;
        // If the current overlay's name differs from the saved one, the two renderers swap slots,
        // the new overlay is activated and the other is deactivated. For example, overlay A,
        // overlay2 B and a saved name of B end as overlay B active and overlay2 A inactive. When
        // the names match, no active state is touched, and the saved overlay2 name is never read.
        if (courtBlur.overlay.gameObject.name != (string)@object["overlay"])
        {
            Renderer renderer = courtBlur.overlay;
            courtBlur.overlay = courtBlur.overlay2;
            courtBlur.overlay2 = renderer;
            courtBlur.overlay.gameObject.SetActive(true);
            courtBlur.overlay2.gameObject.SetActive(false);
        }
        courtBlur.blurred = (bool)@object["blurred"];
    }

    /// <summary>
    /// Decodes into the object currently held by the public field named property.
    /// </summary>
    public virtual void decodeIntoProperty(object parent, string property, JsonData @object, CodecManager codecManager)
    {
        decodeIntoObject(parent.GetType().GetField(property).GetValue(parent), @object, codecManager);
    }
}
