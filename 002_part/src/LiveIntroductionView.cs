/*
 * Shows the intro screen for a live event. prepare reads the event and the match config from the
 * view data, creates a LiveIntroduction and hooks its enter event, and start, stop and dispose
 * pass through to it. Entering replaces this view with PreMatch and passes on the config and the
 * background colour.
 */
using System.Collections;
using System;
using UnityEngine;
using Hash = Boo.Lang.Hash;

[Serializable]
public class LiveIntroductionView : ViewContainer
{
	LiveEvent liveEvent;
	MatchConfig matchConfig;
	LiveIntroduction liveIntroduction;

	public override void prepare() {
		base.prepare();

		var viewData = app.getCurrentViewData() as Hashtable;
		// Both keys are read directly, so the view data must supply them, as the replay button in
		// LiveEventEndView does.
		liveEvent = viewData["liveEvent"] as LiveEvent;
		matchConfig = viewData["matchConfig"] as MatchConfig;
		
		liveIntroduction = LiveIntroduction.create(liveEvent, matchConfig);
		liveIntroduction.enter += enterButtonPressed;
		
		setBackgroundColour(liveEvent.backgroundColour);
	}
	
	public override void start() {
		base.start();
		liveIntroduction.start();
	}

	void enterButtonPressed() {
		app.replaceView("PreMatch", new Hash() { {"matchConfig", matchConfig}, {"bgColour", liveEvent.backgroundColour} });
	}
	
	public override void stop() {
		liveIntroduction.stop();
		base.stop();
	}
	
	public override void dispose() {
		liveIntroduction.dispose();
		base.dispose();
	}

	public override void handleBackButton() {
		app.popView();
	}
}
