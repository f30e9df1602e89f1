/*
 * Saves a Scoreboard's drawer and break flags, its countdown, both players' name, point, game and
 * set texts and server indicators, and the drawer text. On load it writes back the flags, the
 * countdown and the per-player fields. A null value is encoded as JSON null, and a null target is
 * skipped.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using UnityEngine;

#pragma warning disable 1591

[Serializable]
public class ScoreboardCodec : IObjectCodec
{
    public virtual object encode(object @object, CodecManager codecManager, JsonWriter jsonWriter)
    {
        Scoreboard scoreboard = @object as Scoreboard;
        if (scoreboard == null || scoreboard.Equals(null))
            codecManager.writeNull(jsonWriter);
        else
        {
            jsonWriter.WriteObjectStart();
            jsonWriter.WriteKeyValue("type", @object.GetType().ToString());
            jsonWriter.WriteKeyValue("hideDrawer", scoreboard.hideDrawer);
            jsonWriter.WriteKeyValue("drawerCountdown", scoreboard.drawerCountdown);
            jsonWriter.WriteKeyValue("shownServeSpeed", scoreboard.shownServeSpeed);
            jsonWriter.WriteKeyValue("checkForBreak", scoreboard.checkForBreak);
            // Scores are saved as the label texts shown, not as numbers, so decode writes the same
            // strings back without parsing them.
            jsonWriter.WriteKeyValue("name1", scoreboard.name1.text);
            jsonWriter.WriteKeyValue("points1", scoreboard.points1.text);
            jsonWriter.WriteKeyValue("games1", scoreboard.games1.text);
            jsonWriter.WriteKeyValue("sets1", scoreboard.sets1.text);
            // server1 and server2 store whether each player's serve indicator is enabled.
            jsonWriter.WriteKeyValue("server1", scoreboard.server1.enabled);
            jsonWriter.WriteKeyValue("name2", scoreboard.name2.text);
            jsonWriter.WriteKeyValue("points2", scoreboard.points2.text);
            jsonWriter.WriteKeyValue("games2", scoreboard.games2.text);
            jsonWriter.WriteKeyValue("sets2", scoreboard.sets2.text);
            jsonWriter.WriteKeyValue("server2", scoreboard.server2.enabled);
            jsonWriter.WriteKeyValue("speed", scoreboard.drawerText.text);
            jsonWriter.WriteObjectEnd();
        }
        return null;
    }

    public virtual void decodeIntoObject(object target, JsonData @object, CodecManager codecManager)
    {
        Scoreboard scoreboard = target as Scoreboard;
        if (scoreboard == null || scoreboard.Equals(null))
            return;
        // Every key read here must be present and must hold the JSON type its cast expects:
        // booleans for the flags, a double for drawerCountdown, and strings for the texts.
        scoreboard.hideDrawer = (bool)@object["hideDrawer"];
        scoreboard.drawerCountdown = (double)@object["drawerCountdown"];
        scoreboard.shownServeSpeed = (bool)@object["shownServeSpeed"];
        scoreboard.checkForBreak = (bool)@object["checkForBreak"];
        scoreboard.name1.text = (string)@object["name1"];
        scoreboard.points1.text = (string)@object["points1"];
        scoreboard.games1.text = (string)@object["games1"];
        scoreboard.sets1.text = (string)@object["sets1"];
        // Only the indicators' enabled flags are restored, and all other indicator state is left
        // as it is.
        scoreboard.server1.enabled = (bool)@object["server1"];
        scoreboard.name2.text = (string)@object["name2"];
        scoreboard.points2.text = (string)@object["points2"];
        scoreboard.games2.text = (string)@object["games2"];
        scoreboard.sets2.text = (string)@object["sets2"];
        scoreboard.server2.enabled = (bool)@object["server2"];
    }

    /// <summary>
    /// Decodes into the object currently in the public field named property, updating it in place.
    /// </summary>
    public virtual void decodeIntoProperty(object parent, string property, JsonData @object, CodecManager codecManager)
    {
        decodeIntoObject(parent.GetType().GetField(property).GetValue(parent), @object, codecManager);
    }
}
