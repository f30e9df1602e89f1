/*
 * Shows timed text on overlay entities and plays the matching umpire clips. init chooses the
 * English or French clip set. Start collects overlays that have a display and a pause; audio is
 * optional. Update fades a visible overlay in and out, and for a hidden one turns a pending
 * message key or score pair into text and sound. A message key takes priority over a score, and
 * each announce clears its input so it plays once. totalTime is shared across all nodes and is set
 * by the most recent showMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OverlayTextSystem : MonoBehaviour {
    /// <summary>
    /// Indexed by point count. announceScore handles a score of 4 before using this table, so from
    /// there only indices 0 to 3 are read.
    /// </summary>
    [NonSerialized] public readonly static UnityScript.Lang.Array pointNames = new UnityScript.Lang.Array("0", "15", "30", "40", "Ad");
    
    /// <summary>
    /// Length of each fade. It pairs with the factor of 5 in Update, since 0.2 * 5 = 1 gives a full
    /// alpha change.
    /// </summary>
    [NonSerialized] private const double overlayTransitionTime = 0.2;
    
    private Engine engine;
    public List<OverlayTextNode> nodeList = new List<OverlayTextNode>();
    /// <summary>
    /// Duration of the message on show, used to time the fade-in. Every node reads this one value.
    /// </summary>
    private double totalTime = 1;
    /// <summary>
    /// Set once a 3-3 score has been announced, so French mode says "40-40" only the first time.
    /// Only a regular, non-deuce score clears it; advantage scores leave it set.
    /// </summary>
    private bool deuceCalled;
    private bool frenchDeuce;
    public AudioClip soundAdvantageReceiver;
    public AudioClip soundAdvantageServer;
    public AudioClip soundAll;
    public AudioClip soundDeuce;
    public AudioClip soundFault;
    public AudioClip soundFifteen;
    public AudioClip soundForty;
    public AudioClip soundGame;
    public AudioClip soundGameSetMatch;
    public AudioClip soundLove;
    public AudioClip soundOut;
    public AudioClip soundQuiet;
    public AudioClip soundThirty;

    /// <summary>
    /// Scratch values for the current frame and node, kept as fields.
    /// </summary>
    public double time;
    public double remaining;
    public OverlayTextNode node;
    public float alpha;

    /// <summary>
    /// Must run before Start, which reads engine. The chosen clip set decides which Sound clips
    /// every later announcement plays.
    /// </summary>
    public virtual void init(bool isFrench, Engine engine) {
        if (isFrench) {
            configFrench();
        } else {
            configEnglish();
        }
        this.engine = engine;
    }

    private void configEnglish() {
        soundAdvantageReceiver = Sound.Instance().AdvantageReceiver;
        soundAdvantageServer = Sound.Instance().AdvantageServer;
        soundAll = Sound.Instance().All;
        soundDeuce = Sound.Instance().Deuce;
        soundFault = Sound.Instance().Fault;
        soundFifteen = Sound.Instance().Fifteen;
        soundForty = Sound.Instance().Forty;
        soundGame = Sound.Instance().Game;
        soundGameSetMatch = Sound.Instance().GameSetMatch;
        soundLove = Sound.Instance().Love;
        soundOut = Sound.Instance().Out;
        soundQuiet = Sound.Instance().Quiet;
        soundThirty = Sound.Instance().Thirty;
        frenchDeuce = false;
    }

    private void configFrench() {
        soundAdvantageReceiver = Sound.Instance().AdvantageReceiverRolandGarros;
        soundAdvantageServer = Sound.Instance().AdvantageServerRolandGarros;
        soundAll = Sound.Instance().AllRolandGarros;
        soundDeuce = Sound.Instance().DeuceRolandGarros;
        soundFault = Sound.Instance().FaultRolandGarros;
        soundFifteen = Sound.Instance().FifteenRolandGarros;
        soundForty = Sound.Instance().FortyRolandGarros;
        soundGame = Sound.Instance().GameRolandGarros;
        soundGameSetMatch = Sound.Instance().GameSetMatchRolandGarros;
        soundLove = Sound.Instance().LoveRolandGarros;
        soundOut = Sound.Instance().OutRolandGarros;
        soundQuiet = Sound.Instance().QuietRolandGarros;
        soundThirty = Sound.Instance().ThirtyRolandGarros;
        frenchDeuce = true;
    }

    public virtual void Start() {
        foreach (OverlayText overlay in engine.entityParent.GetComponentsInChildren<OverlayText>()) {
            var display = overlay.GetComponent<STDisplay>();
            var audio = overlay.GetComponent<Audio>();
            var pause = overlay.GetComponent<Pause>();
            if (display != null
                && pause != null) {
                nodeList.Add(new OverlayTextNode(overlay, display, pause, audio));
            }
        }
    }

    private void Update() {
        // Frame time scaled by STCommon.frameRateMulitipler. It is the unit for timeRemaining and
        // the fade.
        time = Time.deltaTime * STCommon.frameRateMulitipler;
        for (int i = 0; i < nodeList.Count; i++) {
            node = nodeList[i];
            alpha = node.overlay.bitmap.alpha;

            // Returning here also skips every node after this one in the list for this frame.
            if (node.pause.paused)
                return;
            // Only a hidden overlay picks up new input. A score pair of 0-0 counts as nothing to
            // announce.
            if (node.display.visible) {
                node.overlay.timeRemaining = node.overlay.timeRemaining - time;
                remaining = node.overlay.timeRemaining;
                // The overlay is hidden only once alpha is already 0 and time is up. That is the
                // frame after the branch below sets alpha to 0, so one frame is drawn fully
                // transparent first.
                if (alpha == 0 && !(remaining > 0))
                    node.display.visible = false;
                // The fade is chosen from remaining. With totalTime 1: remaining 0.9 fades in to
                // (1-0.9)*5 = 0.5, anything from 0.8 down to 0.2 holds at 1, and remaining 0.1
                // fades out to 0.1*5 = 0.5. Clearing message at expiry drops any key that was set
                // while this overlay was showing.
                if (!(remaining > 0)) {
                    alpha = 0;
                    node.overlay.message = string.Empty;
                }
                else if (!(remaining >= overlayTransitionTime))
                    alpha = (float)(remaining * 5);
                else if (!(remaining <= totalTime - overlayTransitionTime))
                    alpha = (float)((totalTime - remaining) * 5);
                else if (node.overlay.bitmap.alpha != 1)
                    alpha = 1;
                // Writes the chosen alpha back. The next frame reads it through the alpha field.
                node.overlay.bitmap.alpha = alpha;
            } else if (!string.IsNullOrEmpty(node.overlay.message))
                announceMessage(node);
            else if (node.overlay.score1 != 0 || node.overlay.score2 != 0)
                announceScore(node);
        }
    }

    /// <summary>
    /// Maps a message key to localized text from StringsStore and a clip. "overlayGame" and
    /// "overlayQuiet" only play sound. "flaming", "tooLate" and "tooEarly" only show text. Unknown
    /// keys do nothing, and the key is cleared in every case.
    /// </summary>
    private void announceMessage(OverlayTextNode node) {
        string message = node.overlay.message;
        switch (message) {
            case "overlayGameSetMatch":
                // Game, set and match stays up for 5 time units instead of the default 1.
                showMessage(node, StringsStore.Get("overlayGameSetMatch"), 5);
                if (node.audio != null)
                    node.audio.play(soundGameSetMatch);
                break;
            case "overlayGame":
                if (node.audio != null)
                    node.audio.play(soundGame);
                break;
            case "overlayFaultLong":
                // The long fault adds the Cyclops clip in front of the same text and fault call
                // used for a plain fault.
                if (node.audio != null)
                    node.audio.play(Sound.Instance().Cyclops);
                showMessage(node, StringsStore.Get("overlayFault"));
                if (node.audio != null)
                    node.audio.play(soundFault);
                break;
            case "overlayFault":
                showMessage(node, StringsStore.Get("overlayFault"));
                if (node.audio != null)
                    node.audio.play(soundFault);
                break;
            case "overlayNet":
                showMessage(node, StringsStore.Get("overlayNet"));
                if (node.audio != null)
                    node.audio.play(Sound.Instance().HitNet);
                break;
            case "overlayOut":
                showMessage(node, StringsStore.Get("overlayOut"));
                if (node.audio != null)
                    node.audio.play(soundOut);
                break;
            case "overlayQuiet":
                if (node.audio != null)
                    node.audio.play(soundQuiet);
                break;
            case "flaming":
                showMessage(node, StringsStore.Get("spotOn"));      
                break;
            case "tooLate":
                showMessage(node, StringsStore.Get("tooLate"));      
                break;
            case "tooEarly":
                showMessage(node, StringsStore.Get("tooEarly"));
                break;
        }
        node.overlay.message = string.Empty;
    }

    /// <summary>
    /// Treats score1 as the server's points and score2 as the receiver's, as the choice of
    /// advantage clip shows. Tie-breaks show raw numbers with no audio. A 4 means advantage. Both
    /// scores are zeroed at the end, so each pair is announced once.
    /// </summary>
    private void announceScore(OverlayTextNode node) {
        int score1 = node.overlay.score1;
        int score2 = node.overlay.score2;
        if (node.overlay.tieBreak) {
            showMessage(node, score1 + "-" + score2);
        } else if  (score1 == 4) {
            showMessage(node, StringsStore.Get("overlayAdvantage"));
            if (node.audio != null)
                node.audio.play(soundAdvantageServer);
        } else if (score2 == 4) {
            showMessage(node, StringsStore.Get("overlayAdvantage"));
            if (node.audio != null)
                node.audio.play(soundAdvantageReceiver);
        } else {
            if (score1 == 3 && score2 == 3) {
                // In French mode the first 3-3 shows "40-40" and plays forty then all; later 3-3
                // scores show deuce. English mode always shows deuce.
                if (frenchDeuce && !deuceCalled) {
                    showMessage(node, "40-40");
                    if (node.audio != null)
                        node.audio.playSequence(new UnityScript.Lang.Array(new object[] {soundForty, soundAll}));
                } else {
                    showMessage(node, StringsStore.Get("overlayDeuce"));
                    if (node.audio != null)
                        node.audio.play(soundDeuce);
                }
                deuceCalled = true;
            } else {
                // Any regular score clears deuceCalled, so the first 3-3 of the next game again
                // gets "40-40".
                deuceCalled = false;
                // Builds text and two clips. For example, 2-1 shows "30-15" with thirty then
                // fifteen, and 1-1 shows "15-15" with fifteen then all.
                showMessage(node, pointNames[score1] + "-" + pointNames[score2]);
                if (node.audio != null) {
                    AudioClip localClip1 = null;
                    AudioClip localClip2 = null;
                    switch (score1) {
                        case 0:
                            localClip1 = soundLove;
                            break;
                        case 1:
                            localClip1 = soundFifteen;
                            break;
                        case 2:
                            localClip1 = soundThirty;
                            break;
                        case 3:
                            localClip1 = soundForty;
                            break;
                    }
                    if (score1 == score2) {
                        localClip2 = soundAll;
                    } else {
                        switch (score2) {
                            case 0:
                                localClip2 = soundLove;
                                break;
                            case 1:
                                localClip2 = soundFifteen;
                                break;
                            case 2:
                                localClip2 = soundThirty;
                                break;
                            case 3:
                                localClip2 = soundForty;
                                break;
                        }
                    }
                    node.audio.playSequence(new UnityScript.Lang.Array(new object[] {
                                localClip1, 
                                localClip2
                            }));
                }
            }
        }
        // Zeroing both scores leaves the overlay with nothing to announce until new scores arrive.
        node.overlay.score1 = 0;
        node.overlay.score2 = 0;
    }
    /// <summary>
    /// Starts the overlay at alpha 0 and makes it visible, so Update fades it in from the next
    /// frame. This also overwrites the shared totalTime.
    /// </summary>
    private void showMessage(OverlayTextNode node, string message, double time) {
        node.overlay.bitmap.showMessage(message);
        totalTime = time;
        node.overlay.timeRemaining = time;
        node.overlay.bitmap.alpha = 0;
        node.display.visible = true;
    }

    /// <summary>
    /// Default display time of 1 unit.
    /// </summary>
    private void showMessage(OverlayTextNode node, string message) {
        totalTime = 1;
        showMessage(node, message, totalTime);
    }
}
