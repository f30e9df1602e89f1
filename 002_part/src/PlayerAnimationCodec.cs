/*
 * Saves a PlayerAnimation's labels, time, frame numbers and hit flag to JSON, and restores them on
 * load. After restoring, it looks up the animation for currentLabel and makes it the current
 * animation. If there is a container, it then puts that animation's movie clip alone on the
 * container's stage. A null value is encoded as JSON null, and a null target is skipped.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using pumpkin.display;
using UnityScript.Lang;

#pragma warning disable 1591

[Serializable]
public class PlayerAnimationCodec : IObjectCodec
{
    public virtual object encode(object @object, CodecManager codecManager, JsonWriter jsonWriter)
    {
        PlayerAnimation playerAnimation = @object as PlayerAnimation;
        if (playerAnimation == null || playerAnimation.Equals(null))
            codecManager.writeNull(jsonWriter);
        else
        {
            jsonWriter.WriteObjectStart();
            jsonWriter.WriteKeyValue("type", @object.GetType().ToString());
            jsonWriter.WriteKeyValue("waitLabel", playerAnimation.waitLabel);
            jsonWriter.WriteKeyValue("label", playerAnimation.label);
            jsonWriter.WriteKeyValue("currentLabel", playerAnimation.currentLabel);
            jsonWriter.WriteKeyValue("animationTime", playerAnimation.animationTime);
            jsonWriter.WriteKeyValue("animationFrame", playerAnimation.animationFrame);
            jsonWriter.WriteKeyValue("totalFrames", playerAnimation.totalFrames);
            jsonWriter.WriteKeyValue("hitDispatched", playerAnimation.hitDispatched);
            jsonWriter.WriteObjectEnd();
        }
        return null;
    }

    public virtual void decodeIntoObject(object target, JsonData @object, CodecManager codecManager)
    {
        PlayerAnimation playerAnimation = target as PlayerAnimation;
        if (playerAnimation == null || playerAnimation.Equals(null))
            return;
        playerAnimation.waitLabel = (string)@object["waitLabel"];
        playerAnimation.label = (string)@object["label"];
        playerAnimation.currentLabel = (string)@object["currentLabel"];
        playerAnimation.animationTime = (double)@object["animationTime"];
        playerAnimation.animationFrame = (int)@object["animationFrame"];
        playerAnimation.totalFrames = (int)@object["totalFrames"];
        playerAnimation.hitDispatched = (bool)@object["hitDispatched"];
        // If animations is null or has no entry for currentLabel, only the plain fields are
        // restored, and currentAnimation keeps its old value.
        if (playerAnimation.animations != null && playerAnimation.animations.Contains(playerAnimation.currentLabel))
        {
            PlayerAnimation playerAnimation1 = playerAnimation;
            object animation = playerAnimation.animations[playerAnimation.currentLabel];
            object obj;
            // Entries that are not already BitmapFrames are converted with the Boo runtime's
            // Coerce before the cast.
            if (!(animation is BitmapFrames))
                obj = RuntimeServices.Coerce(animation, typeof(BitmapFrames));
            else
                obj = animation;
            playerAnimation1.currentAnimation = (BitmapFrames)obj;
            if (playerAnimation.container != null)
            {
                // The stage is cleared first so that the restored clip becomes its only child.
                playerAnimation.container.movieClip.stage.removeAllChildren();
                playerAnimation.currentAnimation.movieClip.gotoAndStop(-1);
                playerAnimation.container.movieClip.stage.addChild(playerAnimation.currentAnimation.movieClip);
                // The clip just added is the last child. With one child, numChildren is 1 and
                // index 0 is read, so displayObject2 refers to the restored animation's clip.
                playerAnimation.container.displayObject2 = (MovieClip)playerAnimation.container.movieClip.stage.getChildAt(playerAnimation.container.movieClip.stage.numChildren - 1);
            }
        }
    }

    /// <summary>
    /// Decodes into the object currently held by the public field named property.
    /// </summary>
    public virtual void decodeIntoProperty(object parent, string property, JsonData @object, CodecManager codecManager)
    {
        decodeIntoObject(parent.GetType().GetField(property).GetValue(parent), @object, codecManager);
    }
}
