/*
 * Runs a match for the MatchConfig passed as current view data. prepare configures the match,
 * creates the game matching its mode and starts loading the court, keeping prepared false until
 * courtLoaded has loaded the engine. start then starts play and dispatches a resume on the message
 * bus.
 */
using System;
using UnityEngine;

[Serializable]
public class GameView : GameViewBase
{
	public override void prepare()
	{
		base.prepare();
		this.prepared = false;
		object currentViewData = this.app.getCurrentViewData();
		MatchConfig match = (MatchConfig)currentViewData;
		this.init(match);
		this.initMatch();
	}

	private void init(MatchConfig match)
	{
		this.match = match;
		this.app.storeManager.matchConfigurator.configureMatch(match);
	}

	private void initMatch()
	{
		this.game = this.createTennisGame(this.match);
		this.game.initialise(this.match);
		this.addListeners();
		this.game.loadCourt();
	}

	protected override void courtLoaded(CourtBackgroundCreator bgCreator)
	{
		this.game.loadEngine();
		this.prepared = true;
	}

	public override void start()
	{
		base.start();
		this.startMatch();
	}

	private void startMatch()
	{
		this.game.start();
		this.logStartMatch();
		this.game.getMessageBus().resume.dispatch();
	}

	public override void handleBackButton()
	{
		this.game.handleBackButton();
	}
}
