/*
 * Resumes a saved match. prepare reads RestoredMatchData from the current view data, configures
 * its MatchConfig, builds and initialises the game with the saved start time, and starts loading
 * the court. When the court has loaded, courtLoaded loads the engine, overlays the saved state and
 * restarts play. Only after that does prepared become true.
 */
using System;
using UnityEngine;

[Serializable]
public class RestartGameView : GameViewBase
{
    private RestoredMatchData restoredConfig;

    public override void prepare()
    {
        base.prepare();

        // Reset after base.prepare so the view counts as unprepared until courtLoaded finishes.
        prepared = false;

        restoredConfig = app.getCurrentViewData() as RestoredMatchData;

        init(restoredConfig.match);
        initMatch();
    }

    private void init(MatchConfig matchConfig)
    {
        match = matchConfig;
        app.storeManager.matchConfigurator.configureMatch(match);
    }

    private void initMatch()
    {
        game = createTennisGame(match);
        game.setMatchStartTime(restoredConfig.matchStartTime);
        game.initialise(match);
        addListeners();
        game.loadCourt();
    }

    protected override void courtLoaded(CourtBackgroundCreator bgCreator)
    {
        game.loadEngine(); // need to load engine before overlayRestoredState
        app.storeManager.matchConfigurator.overlayRestoredState(game);
        startMatch();
        prepared = true;
    }

    public override void start()
    {
        base.start();
    }

    private void startMatch()
    {
        game.restart();
    }

    protected override void setPostGameView(Boolean won, Boolean forfeit, MatchConfig matchConfig)
    {
        // Sets the previous view and data stored with the restored match first, so the post-game
        // flow returns there.
        app.setOldView(restoredConfig.oldView, restoredConfig.additionalData);
        base.setPostGameView(won, forfeit, matchConfig);
    }

    public override void dispose()
    {
        base.dispose();
    }
}
