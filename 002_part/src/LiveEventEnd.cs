/*
 * Drives the end-of-live-event screen. It picks the replay or non-replay button layout, forwards
 * its button clicks as signals, fills in score texts and a result message, and loads a character
 * model that carries the trophy. Callers run prepare, which finds the buttons of the chosen
 * layout, before start, which subscribes to them. displayResult picks a message and model from the
 * result and event flags, may start a countdown, then waits on the static
 * CharacterModel.modelCreated signal.
 */
using UnityEngine;
using System;

public class LiveEventEnd : MonoBehaviour
{
    public tk2dSprite logo;
    public Signal0 onTwitterShare;
    public Signal0 onFacebookShare;
    public Signal0 onContinue;
    public Signal0 onReplay;

    private tk2dUIItem twitterButton;
    private tk2dUIItem facebookButton;
    private tk2dUIItem continueButton;
    private tk2dUIItem replayButton;

    public tk2dTextMesh p1Name;
    public tk2dTextMesh p2Name;

    public tk2dTextMesh p1set1;
    public tk2dTextMesh p2set1;

    public tk2dTextMesh p1set2;
    public tk2dTextMesh p2set2;

    public tk2dTextMesh p1set3;
    public tk2dTextMesh p2set3;

    public tk2dTextMesh p1set4;
    public tk2dTextMesh p2set4;

    public tk2dTextMesh p1set5;
    public tk2dTextMesh p2set5;

    public tk2dTextMesh eventTitle;
    public tk2dTextMesh totalPlayersLabel;
    public tk2dTextMesh totalPlayers;

    public tk2dTextMesh eventForfeitedLabel;

    public tk2dTextMesh message;
    public tk2dTextMesh counterText;
    /// <summary>
    /// Countdown shown in counterText while a daily or token event's results are pending;
    /// displayResult pauses it once a final result arrives.
    /// </summary>
    Counter counterTillResult;

    public GameObject replayButtonSet;
    public GameObject notReplayButtonSet;

    public Transform characterTransform;


    public TrophyURL trophyImage;

    public tk2dTextMesh messageTitle;
    public tk2dTextMesh messageText;
    public LiveEventEnd()
    {
        onTwitterShare = new Signal0();
        onFacebookShare = new Signal0();
        onContinue = new Signal0();
        onReplay = new Signal0();
    }

    /// <summary>
    /// The child paths differ between layouts: the replay layout keeps the share buttons under
    /// ButtonsXTransform, the other under ButtonsYTransform. A path that is not found makes Find
    /// return null and the GetComponent call throw.
    /// </summary>
    public virtual void prepare(bool isReplay)
    {
        if (isReplay)
        {
            replayButtonSet.SetActive(true);
            notReplayButtonSet.SetActive(false);

            twitterButton = replayButtonSet.transform.Find("ButtonsXTransform/TwitterShareButton").GetComponent<tk2dUIItem>();
            facebookButton = replayButtonSet.transform.Find("ButtonsXTransform/FacebookShareButton").GetComponent<tk2dUIItem>();
            continueButton = replayButtonSet.transform.Find("ButtonsYTransform/ContinueButton").GetComponent<tk2dUIItem>();
            replayButton = replayButtonSet.transform.Find("ButtonsYTransform/ReplayButton").GetComponent<tk2dUIItem>();
        }
        else
        {
            replayButtonSet.SetActive(false);
            notReplayButtonSet.SetActive(true);

            twitterButton = notReplayButtonSet.transform.Find("ButtonsYTransform/TwitterShareButton").GetComponent<tk2dUIItem>();
            facebookButton = notReplayButtonSet.transform.Find("ButtonsYTransform/FacebookShareButton").GetComponent<tk2dUIItem>();
            continueButton = notReplayButtonSet.transform.Find("ButtonsYTransform/ContinueButton").GetComponent<tk2dUIItem>();
            replayButton = null;
        }
    }

    /// <summary>
    /// Needs prepare to have run first. Each call adds another handler to each button, so calling
    /// it twice dispatches twice per click.
    /// </summary>
    public virtual void start()
    {
        twitterButton.OnClick += onTwitterShare.dispatch;
        facebookButton.OnClick += onFacebookShare.dispatch;
        continueButton.OnClick += onContinue.dispatch;
        if (replayButton)
            replayButton.OnClick += onReplay.dispatch;
    }

    /// <summary>
    /// Hides both button sets. showNormalView restores one and should get the same isReplay as
    /// prepare, since the button fields still point at that layout.
    /// </summary>
    public virtual void showScreenShotView()
    {
        replayButtonSet.SetActive(false);
        notReplayButtonSet.SetActive(false);
    }

    public virtual void showNormalView(bool isReplay)
    {
        if (isReplay)
        {
            replayButtonSet.SetActive(true);
            notReplayButtonSet.SetActive(false);
        }
        else
        {
            replayButtonSet.SetActive(false);
            notReplayButtonSet.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the score and counter texts but leaves messageTitle, messageText and
    /// eventForfeitedLabel as they are.
    /// </summary>
    public virtual void clearResultDisplay()
    {
        eventTitle.text = string.Empty;
        totalPlayers.text = string.Empty;
        message.text = string.Empty;
        counterText.text = string.Empty;

        p1Name.text = string.Empty;
        p2Name.text = string.Empty;

        p1set1.text = string.Empty;
        p2set1.text = string.Empty;

        p1set2.text = string.Empty;
        p2set2.text = string.Empty;

        p1set3.text = string.Empty;
        p2set3.text = string.Empty;

        p1set4.text = string.Empty;
        p2set4.text = string.Empty;

        p1set5.text = string.Empty;
        p2set5.text = string.Empty;
    }

    public virtual void displayOfflineResult(LiveEvent liveEvent, LiveEventResult result, MatchConfig matchConfig)
    {

        eventTitle.text = liveEvent.title;

        p1Name.text = matchConfig.player.shortName.ToUpper();
        p2Name.text = matchConfig.opponent.shortName.ToUpper();

        if (result != null && !result.isForfeited)
        {
            // For points games the first column shows total points instead of the first set score.
            if (matchConfig.gameType.scoreType != "points")
            {
                p1set1.text = result.playerScore.score[0].ToString();
                p2set1.text = result.opponentScore.score[0].ToString();
            }
            else
            {
                p1set1.text = result.playerScore.points.ToString();
                p2set1.text = result.opponentScore.points.ToString();
            }

            // Later sets are shown only while the player's score list is long enough, and the
            // opponent's list must be at least as long. With three sets, columns 4 and 5 keep
            // their previous text, so clearResultDisplay should run first.
            if (result.playerScore.score.Count > 1)
            {
                p1set2.text = result.playerScore.score[1].ToString();
                p2set2.text = result.opponentScore.score[1].ToString();
            }

            if (result.playerScore.score.Count > 2)
            {
                p1set3.text = result.playerScore.score[2].ToString();
                p2set3.text = result.opponentScore.score[2].ToString();
            }

            if (result.playerScore.score.Count > 3)
            {
                p1set4.text = result.playerScore.score[3].ToString();
                p2set4.text = result.opponentScore.score[3].ToString();
            }

            if (result.playerScore.score.Count > 4)
            {
                p1set5.text = result.playerScore.score[4].ToString();
                p2set5.text = result.opponentScore.score[4].ToString();
            }
        }
    }

    public virtual void displayResult(LiveEvent liveEvent, LiveEventResult result, MatchConfig matchConfig)
    {

        // A null result means the event timed out, and a result needing sync failed to submit;
        // neither path loads a character.
        if (result == null)
            setTextMessages(StringsStore.Get("liveEventTimedOutTitle"), StringsStore.Get("liveEventTimedOutMessage"));
        else if (result.syncRequired)
            setTextMessages(StringsStore.Get("liveResultSubmissionFailedTitle"), StringsStore.Get("liveResultSubmissionFailedMessage"));
        else
        {

            // Model 4 for a win and model 5 for a loss or forfeit; a final-branch result with a
            // valid trophy switches to model 6.
            string characterModel = CharacterModel.model4;
            if (!result.hasWon || result.isForfeited)
                characterModel = CharacterModel.model5;

            // Final or resubmitted results get a win or loss message here. So does any unforfeited
            // result of an event that is neither daily nor token.
            if (result.isFinal || result.isResubmitted || (!liveEvent.isDaily && !result.isForfeited && !liveEvent.isToken))
            {
                // Daily and token events grade the result in four tiers: a straight-sets win with
                // the opponent on 0 games, a straight-sets win with games dropped, any other win,
                // or a loss. Other events get the level win or lose message.
                if (liveEvent.isDaily || liveEvent.isToken)
                    if (result.hasWonStraightSets)
                        if (result.opponentScore.games == 0)
                            setTextMessages(StringsStore.Get("liveWonStraightSetsNoDropsTitle"), StringsStore.Get("liveWonStraightSetsNoDropsMessage"));
                        else
                            setTextMessages(StringsStore.Get("liveWonStraightSetsFewDropsTitle"), StringsStore.Get("liveWonStraightSetsFewDropsMessage"));
                    else if (result.hasWon)
                        setTextMessages(StringsStore.Get("liveWonNotInStraightSetsTitle"), StringsStore.Get("liveWonNotInStraightSetsMessage"));
                    else
                        setTextMessages(StringsStore.Get("liveLoseTitle"), StringsStore.Get("liveLoseMessage"));
                else
                if (result.hasWon)
                    setTextMessages(StringsStore.Get("liveWinLevelTitle"), StringsStore.Get("liveWinLevelMessage"));
                else
                    setTextMessages(StringsStore.Get("liveLoseLevelTitle"), StringsStore.Get("liveLoseLevelMessage"));


                if (counterTillResult)
                    counterTillResult.pause();

                if (result.trophy.isValid)
                    characterModel = CharacterModel.model6;
            }
            else if (result.isInProgress && (liveEvent.isDaily || liveEvent.isToken))
            {
                // Once the event's end time has passed, a result still in progress is reported as
                // a failed submission.
                if (timestamp.now() > liveEvent.endTime)
                    setTextMessages(StringsStore.Get("liveResultSubmissionFailedTitle"), StringsStore.Get("liveResultSubmissionFailedMessage"));
                else
                {
                    message.text = StringsStore.Get("resultsWillBePostedIn");

                    // Measures the string that StringsStore returns for the label's current text,
                    // then places the player count 1 unit right of its estimated right edge.
                    Bounds EstimatedBounds = totalPlayersLabel.GetEstimatedMeshBoundsForString(StringsStore.Get(totalPlayersLabel.text));
                    float totalPlayersX = totalPlayersLabel.gameObject.transform.position.x + EstimatedBounds.max.x + 1;

                    Vector3 positionForTotalPlayers = totalPlayers.gameObject.transform.position;
                    positionForTotalPlayers.x = totalPlayersX;
                    totalPlayers.gameObject.transform.position = positionForTotalPlayers;

                    totalPlayers.text = result.totalPlayers.ToString();
                    // This branch guarantees now is not after endTime, so the remaining time is
                    // zero or more.
                    counterTillResult = Counter.create((uint)liveEvent.endTime - timestamp.now());
                    counterTillResult.display = counterText;
                    counterTillResult.resume();
                }
            }
            else if (result.isForfeited)
            {
                // A forfeit hides the player count and instead shows the submission total in
                // counterText, placed 1 unit right of the message text.
                totalPlayersLabel.text = string.Empty;
                totalPlayers.text = string.Empty;
                message.text = StringsStore.Get("totalSubmissions");
                counterText.text = result.totalPlayers.ToString();

                Bounds EstimatedBounds = message.GetEstimatedMeshBoundsForString(message.text);
                float noOfPlayersSubmittedX = message.gameObject.transform.position.x + EstimatedBounds.max.x + 1;

                Vector3 counterTextPosition = counterText.gameObject.transform.position;
                counterTextPosition.x = noOfPlayersSubmittedX;
                counterText.gameObject.transform.position = counterTextPosition;

                eventForfeitedLabel.text = StringsStore.Get("eventForfeited");
                eventForfeitedLabel.gameObject.SetActive(true);
                characterModel = CharacterModel.model5;
            }

            // Reached by every path except timeout and sync failure. The handler is attached
            // before createAsync, so a dispatch during that call is still received.
            trophyImage = result.trophy;
            CharacterModel.modelCreated.add(onModelLoaded);
            CharacterModel.createAsync(matchConfig.player, characterModel);
        }
    }

    void onModelLoaded(CharacterModel character)
    {
        // Detaches first so this screen takes only one model, which is parented under
        // characterTransform at its origin with unit scale and a bottom-centre anchor.
        CharacterModel.modelCreated.remove(onModelLoaded);

        STUtils.AddChild(characterTransform, character);
        character.transform.localPosition = Vector3.zero;
        character.transform.localScale = Vector3.one;
        character.GetComponent<AnchorPoint>().anchor = new Vector2(0.5f, 0);

        character.trophy = trophyImage;
    }

    public virtual void OnDestroy()
    {
        // Detaches from the static signal so a model finishing after this screen is destroyed is
        // not handed to it.
        CharacterModel.modelCreated.remove(onModelLoaded);
    }

    /// <summary>
    /// Replaces the player-count line with a titled message and makes both message texts visible.
    /// </summary>
    private void setTextMessages(string title, string message)
    {
        totalPlayersLabel.text = string.Empty;
        totalPlayers.text = string.Empty;
        messageTitle.gameObject.SetActive(true);
        messageText.gameObject.SetActive(true);
        messageTitle.text = title;
        messageText.text = message;
    }
}
