/*
 * Saves who serves, receives, last hit and is to hit in a Participants object as player numbers: 1
 * for player1 and 2 otherwise. It also saves one flag as 1 or 0. On load it maps those numbers
 * back onto the same object's player1 and player2. A null value is encoded as JSON null, and a
 * null target is skipped.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using UnityEngine;

#pragma warning disable 1591

[Serializable]
public class ParticipantsCodec : IObjectCodec
{
    public virtual object encode(object @object, CodecManager codecManager, JsonWriter jsonWriter)
    {
        Participants participants = @object as Participants;
        if (participants == null || participants.Equals(null))
            codecManager.writeNull(jsonWriter);
        else
        {
            jsonWriter.WriteObjectStart();
            jsonWriter.WriteKeyValue("type", @object.GetType().ToString());
            // Any value other than player1, including player2 or null, is written as 2. For
            // example, a server equal to player1 is written as 1.
            jsonWriter.WriteKeyValue("server", participants.server == participants.player1 ? 1 : 2);
            jsonWriter.WriteKeyValue("receiver", participants.receiver == participants.player1 ? 1 : 2);
            jsonWriter.WriteKeyValue("lastHitBy", participants.lastHitBy == participants.player1 ? 1 : 2);
            jsonWriter.WriteKeyValue("toHit", participants.toHit == participants.player1 ? 1 : 2);
            jsonWriter.WriteKeyValue("playerOpponent05Score", participants.playerOpponent05Score ? 1 : 0);
            jsonWriter.WriteObjectEnd();
        }
        return null;
    }

    public virtual void decodeIntoObject(object target, JsonData @object, CodecManager codecManager)
    {
        Participants participants = target as Participants;
        if (participants == null || participants.Equals(null))
            return;
        // Only 1 maps to player1. A 2, or any other number such as 0, maps to player2.
        participants.server = (int)@object["server"] != 1 ? participants.player2 : participants.player1;
        participants.receiver = (int)@object["receiver"] != 1 ? participants.player2 : participants.player1;
        participants.lastHitBy = (int)@object["lastHitBy"] != 1 ? participants.player2 : participants.player1;
        participants.toHit = (int)@object["toHit"] != 1 ? participants.player2 : participants.player1;
        // Only exactly 1 restores true, matching the 1 or 0 written by encode.
        participants.playerOpponent05Score = (int)@object["playerOpponent05Score"] == 1;
    }

    public virtual void decodeIntoProperty(object parent, string property, JsonData @object, CodecManager codecManager)
    {
        decodeIntoObject(parent.GetType().GetField(property).GetValue(parent), @object, codecManager);
    }
}
