/*
 * Builds the game objects for practice sessions: players, the match, the score HUD, the scorecard
 * popup, explanatory graphics, a ball machine and a placement target. Each method either extends
 * the base creator's object or instantiates a prefab from Resources, fills its components from the
 * MatchConfig, and registers component methods as handlers on the shared messageBus, so later bus
 * messages drive them. The GameModes checks on the config id pick the handlers, the cast applied
 * to config.practiceComponent, and the graphics or HUD variant for each drill and level.
 */
#pragma warning disable 109
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class PracticeEntityCreator : EntityCreator
{
    #region Class Methods

    public PracticeEntityCreator (MessageBus messageBus, Messenger messenger) : base(messageBus, messenger)
    {
    }

    /// <summary>
    /// Wraps the base player so its Hitting component is also driven by the bus's forceHitNet event
    /// and starts with forceHitNet switched on.
    /// </summary>
    public override UnityEngine.GameObject createPlayer (UnityEngine.GameObject ball, int courtSide, 
        PlayerConfig config, Racquet racquet, MatchConfig matchConfig)
    {
        UnityEngine.GameObject player = base.createPlayer(ball, courtSide, config, racquet, matchConfig);
        var hitting = player.GetComponent<Hitting>();
        messageBus.forceHitNet.add(hitting.hitNet);
        hitting.forceHitNet = true;
        // Because && binds tighter than ||, this reads as timing OR (placement AND not novice), so
        // every timing mode registers the reset on preparePoint whatever its level.
        if (GameModes.isTiming(matchConfig.id) || GameModes.isPlacement(matchConfig.id) && !GameModes.isNovice(matchConfig.id))
            messageBus.preparePoint.add(hitting.reset);
        return player;
    }

    public override UnityEngine.GameObject createMatch (MatchConfig config, 
        UnityEngine.GameObject player1, UnityEngine.GameObject player2, 
        bool isPlayer1Server, UnityEngine.GameObject ball, CourtBackgroundCreator bgCreator)
    {
        // The caller's isPlayer1Server value is always discarded; the serving side comes only from
        // the mode. Player 1 serves in service drills that are not level 2, and in level 2 timing
        // drills; every other mode has player 2 serving.
        isPlayer1Server = false;
        if (GameModes.isService(config.id) && !GameModes.isLevel2(config.id) ||
                GameModes.isTiming(config.id) && GameModes.isLevel2(config.id))
            isPlayer1Server = true;

        var match = base.createMatch(config, player1, player2, isPlayer1Server, ball, bgCreator);
        // Attaches the practice component to the match object through a wrapper, so the bus
        // handlers below act on the same instance the match holds.
        match.AddComponent<UnityComponentWrapper>().component = config.practiceComponent;
        // Each block casts practiceComponent to the class its mode expects; a config whose
        // component has another type would throw InvalidCastException here.
        if (GameModes.isTiming(config.id))
        {
            messageBus.bounce.add(((PracticeTiming) config.practiceComponent).ballBounce);
            messageBus.hitBall.add(((PracticeTiming) config.practiceComponent).ballHit);
            match.AddComponent<Audio>();
        }

        if (GameModes.isService(config.id) && !GameModes.isLevel2(config.id))
        {
            messageBus.serveLost.add(((PracticeService) config.practiceComponent).serveLost);
            messageBus.hitBall.add(((PracticeService) config.practiceComponent).ballHit);
            match.AddComponent<UnityComponentWrapper>().component = config.placementTarget;
        }

        // Level 2 service drills skip the service block above and are wired like placement drills,
        // with bounce and hit handlers and the placement target.
        if (GameModes.isPlacement(config.id) || GameModes.isService(config.id) && GameModes.isLevel2(config.id))
        {
            messageBus.bounce.add(((PracticePlacement) config.practiceComponent).ballBounce);
            messageBus.hitBall.add(((PracticePlacement) config.practiceComponent).ballHit);
            match.AddComponent<UnityComponentWrapper>().component = config.placementTarget;
        }

        return match;
    }

    /// <summary>
    /// Builds the in-game score HUD from a prefab, places it at the scoreboard depth and subscribes
    /// the practice component's score and attempt methods and the Pause component to the bus.
    /// </summary>
    public virtual UnityEngine.GameObject createPracticeDisplay (MatchConfig config)
    {
        var gameObject = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Entity/PracticeDisplay"));
        gameObject.name = "PracticeDisplay";
        var practiceComponent = config.practiceComponent;
        gameObject.GetComponent<UnityComponentWrapper>().component = config.practiceComponent;
        var component = gameObject.GetComponent<STDisplay>();
        var position = gameObject.GetComponent<Position>();
        var pause = gameObject.GetComponent<Pause>();
        // The score row is split across two screens when more than five scores are needed, for
        // example requiredScore 10 gives 2 screens of 5. The mode list below forces a single
        // screen for those drills even above five.
        int scoresPerScreen = 1;
        if (practiceComponent.requiredScore > 5)
            scoresPerScreen = 2;
        if (GameModes.isService(config.id) && GameModes.isAdvanced2(config.id) ||
                GameModes.isPlacement(config.id) && GameModes.isIntermediate(config.id) ||
                GameModes.isPlacement(config.id) && GameModes.isAdvance(config.id) ||
                GameModes.isPlacement(config.id) && GameModes.isAdvanced2(config.id))
            scoresPerScreen = 1;

        UnityEngine.GameObject scoreGO = null;
        UnityEngine.Vector3 scorePosition = new UnityEngine.Vector3(0, 0, 0);

        // Level 2 timing drills show a high-score panel instead of the target-score panel.
        if (GameModes.isTiming(config.id) &&
                (GameModes.isNovice2(config.id) || GameModes.isIntermediate2(config.id) || GameModes.isAdvanced2(config.id)))
        {
            // A missing stored record leaves the high score at "0"; an empty formatted score is
            // also turned into "0", because Convert.ToInt32 would throw a FormatException on an
            // empty string.
            var highScore = App.Instance().storeManager.progressStore.retrievePractice(config.id);
            string highScoreString = "0";
            if (!RuntimeServices.EqualityOperator(highScore, null))
            {
                highScoreString = highScore.scoreToStr(highScore.playerScore);
                highScoreString = highScoreString != string.Empty ? highScoreString : "0";
            }
            var scoreScreen = PracticeHudTimingScore.create(Convert.ToInt32(highScoreString), 0, practiceComponent.maxAttempts);
            scoreGO = scoreScreen.gameObject;
            scorePosition = new UnityEngine.Vector3(ScreenSize.screenExtents.x + 6.8f, -ScreenSize.screenExtents.y - 1.8f);
        }
        else
        {
            // The target is divided by scoresPerScreen with integer division, so an odd target is
            // truncated, for example 7 over 2 screens gives 3 per screen. The title string key is
            // built by appending the game level.
            var scoreScreen = PracticeHudScore.create(practiceComponent.requiredScore / scoresPerScreen, StringsStore.Get("scoreTitlePractice" + config.gameLevel), scoresPerScreen, StringsStore.Get("balls"), practiceComponent.maxAttempts);
            scoreGO = scoreScreen.gameObject;
            scorePosition = new UnityEngine.Vector3(ScreenSize.screenExtents.x, -ScreenSize.screenExtents.y);
        }

        // The score panel is placed under the display object, so the position set next is local to
        // that object; the scale is reset to 1 in each axis.
        scoreGO.transform.parent = component.displayObject.transform;
        scoreGO.transform.localPosition = scorePosition;
        scoreGO.transform.localScale = new UnityEngine.Vector3(1, 1, 1);

        component.noUpdate = true;
        component.visible = true;
        position.point = new Point3d(0, GameDisplayDepths.scoreBoard, 0);
        messageBus.incrementPracticeScore.add(practiceComponent.incrementScore);
        messageBus.resetPracticeScore.add(practiceComponent.resetScore);
        messageBus.decrementPracticeAttempt.add(practiceComponent.decrementAttempt);
        messageBus.pause.add(pause.pause);
        messageBus.resume.add(pause.resume);

        return gameObject;
    }

    /// <summary>
    /// Builds a popup that holds the practice introduction, the forfeit dialogue and the sound and
    /// forfeit buttons, and wires it into the Scorecard component. It starts hidden and fully
    /// transparent until the bus sends showScorecard.
    /// </summary>
    public virtual UnityEngine.GameObject createScorecard (MatchConfig config, STDisplay pauseButtonDisplay, PauseButtonHeartbeat pauseButtonHeartbeat)
    {
        var gameObject = new UnityEngine.GameObject();
        gameObject.name = "scorecard";
        var scorecard = gameObject.AddComponent<Scorecard>();

        var introduction = PracticeIntroduction.create(config);

        var containerGO = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.GameObject) UnityEngine.Resources.Load("Components/Popup", typeof(UnityEngine.GameObject)));
        containerGO.name = "ScorecardContainer";
        containerGO.transform.localScale = UnityEngine.Vector3.one;
        containerGO.transform.parent = gameObject.transform;
        scorecard.container = containerGO.AddComponent<ScorecardContainer>();

        // The introduction, dialogue and buttons are all placed under the container, so moving or
        // fading the container affects all of them together.
        introduction.gameObject.transform.parent = containerGO.transform;

        scorecard.forfeitDialogue = config.forfeitDialogue;
        scorecard.forfeitYes = scorecard.forfeitDialogue.yesButton;
        scorecard.forfeitNo = scorecard.forfeitDialogue.noButton;
        scorecard.continueBtn = introduction.continueButton;
        scorecard.pauseButtonDisplay = pauseButtonDisplay;
        scorecard.pauseButtonHeartbeat = pauseButtonHeartbeat;
        scorecard.forfeitDialogue.gameObject.transform.parent = containerGO.transform;
        // Sets a local z of -1 so the dialogue sits at a different depth from the other children
        // of the container.
        scorecard.forfeitDialogue.transform.localPosition = new UnityEngine.Vector3(0, 0, -1);

        scorecard.soundOnBtn = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.GameObject)UnityEngine.Resources.Load("Components/SoundOnButton", typeof(UnityEngine.GameObject)))).GetComponent<tk2dUIItem>();
        scorecard.soundOnBtn.transform.parent = containerGO.transform;
        var soundOnPosition = scorecard.soundOnBtn.transform.localPosition;
        // Each of the three buttons is placed at the negative screen extents on x and y. The
        // sound-on and forfeit buttons use pauseButton depth minus 1, and the sound-off button
        // uses minus 0.5.
        soundOnPosition.x = (float)((-ScreenSize.screenExtents.x));
        soundOnPosition.y = (float)((-ScreenSize.screenExtents.y));
        soundOnPosition.z = (float)(GameDisplayDepths.pauseButton - 1);
        scorecard.soundOnBtn.transform.localPosition = soundOnPosition;
        scorecard.soundOffBtn = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.GameObject)UnityEngine.Resources.Load("Components/SoundOffButton", typeof(UnityEngine.GameObject)))).GetComponent<tk2dUIItem>();
        scorecard.soundOffBtn.transform.parent = containerGO.transform;
        var soundOffPosition = scorecard.soundOffBtn.transform.localPosition;
        soundOffPosition.x = (float)((-ScreenSize.screenExtents.x));
        soundOffPosition.y = (float)((-ScreenSize.screenExtents.y));
        soundOffPosition.z = (float)(GameDisplayDepths.pauseButton - 0.5);
        scorecard.soundOffBtn.transform.localPosition = soundOffPosition;
        scorecard.forfeitBtn = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.GameObject)UnityEngine.Resources.Load("Components/ForfeitButton", typeof(UnityEngine.GameObject)))).GetComponent<tk2dUIItem>();
        scorecard.forfeitBtn.transform.parent = containerGO.transform;
        var forfeitPosition = scorecard.forfeitBtn.transform.localPosition;
        forfeitPosition.x = (float)((-ScreenSize.screenExtents.x));
        forfeitPosition.y = (float)((-ScreenSize.screenExtents.y));
        forfeitPosition.z = (float)(GameDisplayDepths.pauseButton - 1);
        scorecard.forfeitBtn.transform.localPosition = forfeitPosition;
        // Adds an AlphaChannel to the introduction only if it lacks one, then lists the three
        // buttons on it so they are faded with the introduction. Setting alpha to 0 starts the
        // card transparent.
        scorecard.container.card = (AlphaChannel) STUtils.AddComponentIfNotAdded(introduction.gameObject, typeof(AlphaChannel));
        scorecard.container.card.add(scorecard.soundOnBtn.gameObject).add(scorecard.soundOffBtn.gameObject).add(scorecard.forfeitBtn.gameObject);
        scorecard.container.alpha = 0;

        // Exactly one sound button is active: sound-on when initialVolume is above zero, and
        // sound-off when it is zero or below.
        scorecard.soundOnBtn.gameObject.SetActive(config.initialVolume > 0);
        scorecard.soundOffBtn.gameObject.SetActive((config.initialVolume > 0) ? false : true);

        var display = gameObject.AddComponent<STDisplay>();
        display.displayObject = containerGO;
        display.noUpdate = true;
        display.visible = false;
        var position = gameObject.AddComponent<Position>();
        position.point = new Point3d(0, GameDisplayDepths.scoreCard, 0);
        gameObject.AddComponent<MatchConfigComponent>().matchConfig = config;

        messageBus.showScorecard.add(scorecard.showScorecard);
        messageBus.togglePause.add(scorecard.togglePause);
        messageBus.replay.add(scorecard.reset);

        return gameObject;
    }

    /// <summary>
    /// Turns on the explanatory drawings in the prefab for the drill type and level; everything not
    /// switched on keeps its prefab state.
    /// </summary>
    public virtual UnityEngine.GameObject createExplanatoryGraphics (MatchConfig match)
    {
        var gameObject = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Entity/PracticeExplanatoryGraphics"));
        gameObject.name = "PracticeExplanatoryGraphics";
        var graphics = gameObject.GetComponent<PracticeExplanatoryGraphics>();

        // Timing drills always show the first timing drawing and add the second for any level
        // except novice.
        if (GameModes.isTiming(match.id))
        {
            graphics.practiceTiming1.SetActive(true);
            if (!GameModes.isNovice(match.id))
                graphics.practiceTiming2.SetActive(true);
        }

        // The else branches bind to the inner level checks, so advance is tested first, then
        // intermediate, then novice. At most one placement drawing is shown, together with the
        // far-left quad; a level matching none of the three shows nothing for placement.
        if (GameModes.isPlacement(match.id))
            if (GameModes.isAdvance(match.id))
            {
                graphics.practicePlacement3.SetActive(true);
                graphics.farLeftQuad.SetActive(true);
            }
            else
            if (GameModes.isIntermediate(match.id))
            {
                graphics.practicePlacement2.SetActive(true);
                graphics.farLeftQuad.SetActive(true);
            }
            else
            if (GameModes.isNovice(match.id))
            {
                graphics.practicePlacement1.SetActive(true);
                graphics.farLeftQuad.SetActive(true);
            }

        // Service drills follow the same level order but pair the drawing with the near-left quad.
        if (GameModes.isService(match.id))
            if (GameModes.isAdvance(match.id))
            {
                graphics.practiceService3.SetActive(true);
                graphics.nearLeftQuad.SetActive(true);
            }
            else
            if (GameModes.isIntermediate(match.id))
            {
                graphics.practiceService2.SetActive(true);
                graphics.nearLeftQuad.SetActive(true);
            }
            else
            if (GameModes.isNovice(match.id))
            {
                graphics.practiceService1.SetActive(true);
                graphics.nearLeftQuad.SetActive(true);
            }

        return gameObject;
    }

    /// <summary>
    /// Sets up the ball machine as a player on court side 1 with the far-court bounds, using the
    /// opponent's config for handedness and reaction time. Its Reaction component is given the
    /// event name "hitBall".
    /// </summary>
    public virtual UnityEngine.GameObject createBallMachine (UnityEngine.GameObject ball, MatchConfig matchConfig)
    {
        var gameObject = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Entity/BallMachine"));
        gameObject.name = "ballMachine";
        var it = gameObject.GetComponent<BallMachine>();
        it.config = matchConfig.ballMachine;
        gameObject.GetComponent<Position>().point = GameConfig.ballMachineStand;
        gameObject.GetComponent<PlayerConfigComponent>().playerConfig = matchConfig.opponent;
        gameObject.GetComponent<Reaction>().timeRemaining = matchConfig.opponent.reactionTime;
        gameObject.GetComponent<Reaction>().eventName = "hitBall";
        // The ReactionSystem is added at runtime; the other components read here are taken from
        // the prefab.
        gameObject.AddComponent<ReactionSystem>();
        var player = gameObject.GetComponent<Player>();
        player.leftHanded = matchConfig.opponent.leftHanded;
        player.courtSide = 1;
        player.serviceSide = 1;
        player.bounds = GameSize.farBounds;
        player.bounceHitArea = GameSize.farBounceBounds;
        // Links the machine's player to the shared ball object.
        player.ball.entity = ball;
        var display = gameObject.GetComponent<STDisplay>();
        display.visible = true;
        display.noUpdate = false;
        var pause = gameObject.GetComponent<Pause>();
        // The machine pauses, resumes and resets with the rest of the session through the bus.
        messageBus.pause.add(pause.pause);
        messageBus.resume.add(pause.resume);
        messageBus.replay.add(gameObject.GetComponent<BallMachine>().reset);
        return gameObject;
    }

    /// <summary>
    /// Creates the target prefab with two wrappers that hold the practice component and the
    /// placement target.
    /// </summary>
    public virtual UnityEngine.GameObject createPlacementTarget (MatchConfig matchConfig)
    {
        var gameObject = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Entity/PlacementTarget"));
        gameObject.name = "placementTarget";
        gameObject.AddComponent<UnityComponentWrapper>().component = matchConfig.practiceComponent;
        gameObject.AddComponent<UnityComponentWrapper>().component = matchConfig.placementTarget;
        var display = gameObject.GetComponent<STDisplay>();
        // The target stays hidden until startMatch calls setVisible.
        display.visible = false;
        display.noUpdate = true;
        // Only the y of the point is set, to the placement-target display depth.
        gameObject.GetComponent<Position>().point.y = GameDisplayDepths.placementTarget;
        var component = gameObject.GetComponent<PlacementTargetDisplay>();
        messageBus.startMatch.add(display.setVisible);
        // On replay, both the display and the placementTarget object from the config are reset.
        messageBus.replay.add(component.reset);
        messageBus.replay.add(matchConfig.placementTarget.reset);
        return gameObject;
    }

    #endregion
}
#pragma warning restore 109
