/*
 * Sets up a tournament draw screen and handles forfeiting it. prepare reads the tour and an
 * optional draw status from the current view data, and if no status was passed it loads the stored
 * one or creates and stores a new one. From that status it builds a MatchConfig for the player's
 * next match and a DrawPanel whose start and forfeit signals lead to the pre-match view or a
 * forfeit prompt. A confirmed forfeit records the player's match, plays out the rest of the draw,
 * drops the stored status, updates cumulative points, submits them, logs the event and returns to
 * the tour menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class DrawViewController : ViewContainer {
    private DrawPanel drawPanel;
    private ForfeitDialogue forfeitDialogue;

    private Tour tour;
    private MatchConfig nextMatch;
    private TourDrawStatus drawStatus;

    public override void prepare() {
        base.prepare();

        // Store access in initDrawStatus and later depends on the app being initialised, so init
        // runs when the store manager is absent.
        if (app.storeManager == null) app.init();

        var viewData = (Hashtable)app.getCurrentViewData();
        tour = (Tour) viewData["tour"];
        drawStatus = (TourDrawStatus) viewData["drawStatus"];
        // A draw status passed in the view data takes precedence; only when it is missing is one
        // looked up or created.
        if(drawStatus == null) initDrawStatus();

        setBackgroundColour(tour.backgroundColour);

        SlamMatchResult latestResult = null;
        // With no next player match, neither nextMatch nor drawPanel is created.
        latestResult = drawStatus.getNextPlayerMatch();
        if(latestResult != null) {
            nextMatch = createMatchConfig(latestResult);
            createDrawPanel();   
        } 
    }
    
    /// <summary>
    /// The player's seed is the first config with isYou set. A new status is stored under the
    /// tour's match id so a later visit retrieves it instead of creating a fresh one. The last
    /// constructor argument is true when the match id parses to 3 or less, and Int32.Parse throws
    /// if the id is not numeric.
    /// </summary>
    private void initDrawStatus() {
        // Get the tour seeds
        var seedConfigs = app.storeManager.tourStore.retrieveTourSeeds(tour.matchId);
        var playerSeedConfig = seedConfigs.Find(seedConfig => seedConfig.isYou);

        // Retrieve or create draw status
        drawStatus = app.storeManager.tourStore.retrieveDrawStatus(tour, seedConfigs);
        if (drawStatus == null) {
            drawStatus = new TourDrawStatus(seedConfigs, playerSeedConfig, tour.numberOfSets, Int32.Parse(tour.matchId) <= 3);
            app.storeManager.tourStore.storeDrawStatus(tour.matchId, drawStatus);
        }
    }

    public override void start() {
        base.start();
        // Scrolling runs as a coroutine on the panel built in prepare.
        StartCoroutine(drawPanel.scrollToPlayerPosition());
    }

    public override void stop() {
        base.stop();
    }

    public override void dispose() {
        base.dispose();
    }

    public override void handleBackButton() {
        app.replaceView("TourMenu");
    }

    /// <summary>
    /// Player one of the result is the player and player two the opponent. The level is the current
    /// round as an int, and celebration level is 1 below 5 and 2 otherwise, so round value 4 gives
    /// 1 and 5 gives 2. The score handler is given the same FinishTour instance used as the finish
    /// component.
    /// </summary>
    private MatchConfig createMatchConfig(SlamMatchResult latestResult) {
        var matchConfig = new MatchConfig();

        matchConfig.id = tour.matchId;
        matchConfig.title = tour.title;
        matchConfig.gameMode = "tour";
        matchConfig.gameLevel = (int) drawStatus.currentRound;
        matchConfig.player = latestResult.player1.player;
        matchConfig.opponent = latestResult.player2.player;
        matchConfig.venue = tour.venue.toVenueConfig();
        matchConfig.numberOfSets = tour.numberOfSets;
        matchConfig.celebrationLevel = (int) drawStatus.currentRound < 5 ? 1 : 2;
        matchConfig.finishSystem = typeof(FinishTourSystem);
        matchConfig.finishComponent = new FinishTour();
        matchConfig.postMatchScoreHandler = new PostTourScoreHandler(app.storeManager, drawStatus, (FinishTour) matchConfig.finishComponent);
        matchConfig.seasonId = tour.seasonId;
        return matchConfig;
    }

    private void createDrawPanel() {
        drawPanel = DrawPanel.create(drawStatus, tour);
        drawPanel.startMatch.add(showPreMatch);
        drawPanel.forfeitTour.add(promptForfeit); 
    }

    private void showPreMatch() {
        // nextMatch was built in prepare from the same draw status the panel shows.
        app.pushView("PreMatch", new Hashtable{{"matchConfig", nextMatch}, {"bgColour", tour.backgroundColour}});
    }

    private void promptForfeit() {
        // Unity's object test also treats a destroyed dialogue as missing, so one is created on
        // first use and reused afterwards.
        if(!forfeitDialogue) {
            forfeitDialogue = ForfeitDialogue.create();
            forfeitDialogue.transform.localScale = Vector3.one;
            forfeitDialogue.transform.localPosition = new Vector3(0,0,MenuDisplayDepths.messagePopup);
            forfeitDialogue.message.text = StringsStore.Get("tourForfeitMessage");
            STUtils.AddComponentIfNotAdded(forfeitDialogue.gameObject, typeof(PopUp));            
        }

        var popup = forfeitDialogue.gameObject.GetComponent<PopUp>();
        // The dialogue's no and yes signals hide the popup and run forfeitTour.
        popup.intensity = 3;
        forfeitDialogue.no.add(popup.hide);
        forfeitDialogue.yes.add(forfeitTour);
        popup.show();
    }

    private void forfeitTour() {
        // fetch tournament result up to this point
        var tournamentResult = TourPointsCalculator.calculate(tour.seasonId, Int32.Parse(tour.matchId), (TourProgress.Round) nextMatch.gameLevel, true, false, app.storeManager);

        // update tournament results regarding forfeit
        drawStatus.updatePlayerMatchResult(nextMatch, new List<int>(), new List<int>(), app.storeManager);
        drawStatus.playAllNextMatches(nextMatch, app.storeManager);
        // Deleting the stored status after the remaining matches are played means the next visit
        // to this tour starts a new draw.
        app.storeManager.tourStore.deleteDrawStatus(tour.matchId);

        // Update tournament progress
        var fullResults = app.storeManager.progressStore.updateCumalativeTournamentPoints(
                nextMatch.seasonId, Int32.Parse(tour.matchId), 
                TourPointsCalculator.getPointsForAllRounds(nextMatch.seasonId, Int32.Parse(tour.matchId), app.storeManager), tour.players, tournamentResult);

        app.storeManager.tourService.submitResult(fullResults);

        // Flurry event
        var parameters = new Hashtable();
        parameters.Add("Tournament", tour.matchId);
        parameters.Add("Tokens", app.storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament"));
        FlurryManager.logEvent("Tournament_forfeited", parameters);
        GAManager.logTourProgress(tour.matchId, nextMatch.gameLevel, "forfeit", (float)app.storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament"));

        // Return to previous view
        this.handleBackButton();

        // Only for this one match id is a season-end event logged as well, after navigation back
        // has been requested.
        if(tour.matchId == "28"){
             var endParameters = new Hashtable();
            endParameters.Add("Season", tour.seasonId);
            endParameters.Add("Tokens", app.storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament"));
            FlurryManager.logEvent("Season_end", endParameters);
            GAManager.logSeasonProgress(tour.seasonId, "end", (float)app.storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament"));
        }
    }
}
