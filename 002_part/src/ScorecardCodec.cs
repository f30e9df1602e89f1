/*
 * Decodes a Scorecard through the base ReflectionObjectCodec, then subscribes to the engine
 * codec's decodeComplete signal. When decoding ends, the handler unsubscribes itself and redraws
 * the scorecard display from the match entity's Participants and the scorecard's match config.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using UnityEngine;
using UnityScript.Lang;

#pragma warning disable 1591

[Serializable]
public class ScorecardCodec : ReflectionObjectCodec, IObjectCodec
{
    private IEngineCodec engineCodec;

    public ScorecardCodec(IEngineCodec engineCodec)
    {
        this.engineCodec = engineCodec;
    }

    public override void decodeIntoObject(object target, JsonData @object, CodecManager codecManager)
    {
        base.decodeIntoObject(target, @object, codecManager);
        ((Signal1)engineCodec.decodeComplete).add(new EngineCallable(decodeComplete));
    }

    /// <summary>
    /// The removal builds a new EngineCallable, which still equals the one added because
    /// EngineCallable equality compares the wrapped delegates. The score is shown only if the
    /// scorecard entity exists, its Scorecard and STDisplay components exist, and the card has a
    /// ScorecardDisplay.
    /// </summary>
    private void decodeComplete(Engine engine)
    {
        ((Signal1)engineCodec.decodeComplete).remove(new EngineCallable(decodeComplete));
        Transform entityByName = engine.getEntityByName("scorecard");
        if (entityByName)
        {
            Scorecard scorecard = entityByName.GetComponent<Scorecard>();
            Participants participants = engine.getEntityByName("match").GetComponent<Participants>();
            STDisplay component = entityByName.GetComponent<STDisplay>();
            MatchConfig config = entityByName.GetComponent<MatchConfigComponent>().matchConfig;
            if (scorecard && participants && component)
            {
                ScorecardDisplay component2 = scorecard.container.card.GetComponent<ScorecardDisplay>();
                if (component2)
                    component2.setScore(participants, config.gameModeLogoName, config.gameType.scoreType);
            }
        }
    }

    public override void decodeIntoProperty(object parent, string property, JsonData @object, CodecManager codecManager)
    {
        base.decodeIntoProperty(parent, property, @object, codecManager);
        ((Signal1)engineCodec.decodeComplete).add(new EngineCallable(decodeComplete));
    }
}
