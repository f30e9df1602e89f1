/*
 * Saves an OverlayBitmap's overlay text and the name of its current sprite. On load it puts the
 * text back and switches the sprite by that name. A null value is encoded as JSON null, and a null
 * target is skipped.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using UnityEngine;

#pragma warning disable 1591

[Serializable]
public class OverlayBitmapCodec : IObjectCodec
{
    public virtual object encode(object @object, CodecManager codecManager, JsonWriter jsonWriter)
    {
        OverlayBitmap overlayBitmap = @object as OverlayBitmap;
        if (overlayBitmap == null)
            codecManager.writeNull(jsonWriter);
        else
        {
            jsonWriter.WriteObjectStart();
            jsonWriter.WriteKeyValue("type", @object.GetType().ToString());
            jsonWriter.WriteKeyValue("message", overlayBitmap.overlayText.text);
            // The sprite is stored only by name, so loading it depends on SetSprite accepting that
            // same name.
            jsonWriter.WriteKeyValue("overlay", overlayBitmap.overlay.CurrentSprite.name);
            jsonWriter.WriteObjectEnd();
        }
        return null;
    }

    public virtual void decodeIntoObject(object target, JsonData @object, CodecManager codecManager)
    {
        OverlayBitmap overlayBitmap = target as OverlayBitmap;
        if (overlayBitmap == null)
            return;
        overlayBitmap.overlayText.text = (string)@object["message"];
        overlayBitmap.overlay.SetSprite((string)@object["overlay"]);
    }

    /// <summary>
    /// Decodes into whatever object the public field named property currently holds.
    /// </summary>
    public virtual void decodeIntoProperty(object parent, string property, JsonData @object, CodecManager codecManager)
    {
        decodeIntoObject(parent.GetType().GetField(property).GetValue(parent), @object, codecManager);
    }
}
