/*
 * Runs the end screen of a tournament match. Awake builds a FinishTourNode from the parts on the
 * scene's FinishComponentWrapper. initializeMessages picks the character model and the winner,
 * runner-up, won or lost text from the level, result and round reached, then wires the buttons.
 * The component stays disabled until characterLoaded gets the model and gives it the trophy. Timed
 * callbacks fade the message parts in, hold them, fade them out and bring up the scorecard. A
 * promotion can come first, keyed to a round-1 flag and a first-tournament flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using RoundResult = TourProgress.Round;

[Serializable]
public class FinishTourSystem : FinishBaseSystem
{
	private System.Collections.Generic.List<SequenceState> endStatesBragg;

	private System.Collections.Generic.List<SequenceState> endStatesNoBragg;

	/// <summary>
	/// Alpha channels of the FinishMessage parts that the sequence callbacks fade. person is set
	/// only in characterLoaded.
	/// </summary>
	private AlphaChannel person;

	private AlphaChannel message;

	private AlphaChannel subMessage;

	public FinishMessage finishMessage;

	private AlphaChannel buttons;

	public FinishTourSystem()
	{
		endStatesBragg = new System.Collections.Generic.List<SequenceState>(new SequenceState[9]
		{
			new SequenceState(1.9f, new CallableDelegate(blurCourt), continuous: false),
			new SequenceState(2f, new CallableDelegate(showMessage1), continuous: true),
			new SequenceState(2.3f, new CallableDelegate(showMessage2), continuous: true),
			new SequenceState(2.6f, new CallableDelegate(showMessage3), continuous: true),
			new SequenceState(2.9f, new CallableDelegate(waitMessage), continuous: false),
			new SequenceState(10005.8f, new CallableDelegate(hideMessage), continuous: true),
			new SequenceState(10006f, new CallableDelegate(showScorecard), continuous: true),
			new SequenceState(10006.2f, new CallableDelegate(showBragging), continuous: true),
			new SequenceState(10006.7f, new CallableDelegate(waitAtEnd), continuous: false)
		});
		// This is the timeline Awake assigns to endStates. Its hideMessage step at 10005.8 matches
		// the scorecardTime set there.
		endStatesNoBragg = new System.Collections.Generic.List<SequenceState>(new SequenceState[8]
		{
			new SequenceState(1.9f, new CallableDelegate(blurCourt), continuous: false),
			new SequenceState(2f, new CallableDelegate(showMessage1), continuous: true),
			new SequenceState(2.3f, new CallableDelegate(showMessage2), continuous: true),
			new SequenceState(2.6f, new CallableDelegate(showMessage3), continuous: true),
			new SequenceState(2.9f, new CallableDelegate(waitMessage), continuous: false),
			new SequenceState(10005.8f, new CallableDelegate(hideMessage), continuous: true),
			new SequenceState(10006f, new CallableDelegate(showScorecard), continuous: true),
			new SequenceState(10006.2f, new CallableDelegate(waitAtEnd), continuous: false)
		});
	}

	public virtual void Awake()
	{
		// The component is kept off until characterLoaded re-enables it, so no per-frame methods
		// run before the model exists.
		enabled = false;
		FinishComponentWrapper finishComponentWrapper = (FinishComponentWrapper)UnityEngine.Object.FindObjectOfType(typeof(FinishComponentWrapper));
		FinishTour finish = finishComponentWrapper.GetComponent<FinishComponentWrapper>().finish as FinishTour;
		Participants participants = finishComponentWrapper.GetComponent<Participants>();
		Audio audio = finishComponentWrapper.GetComponent<Audio>();
		MatchConfig matchConfig = finishComponentWrapper.GetComponent<MatchConfigComponent>().matchConfig;
		// node is built only when all four parts are present, and initializeMessages reads
		// node.finish and node.config from it.
		if (finish != null && participants && audio && matchConfig != null)
		{
			node = new FinishTourNode(finish, participants, audio, matchConfig);
		}
		endStates = endStatesNoBragg;
		scorecardTime = 10005.8f;
		finishMessage = FinishMessage.create();
		Vector3 messagePosition = finishMessage.transform.localPosition;
		messagePosition.z = (float)GameDisplayDepths.scoreCard;
		finishMessage.transform.localPosition = messagePosition;
		initializeMessages((FinishTourNode)node);
	}

	public override void init(StoreManager storeManager, MessageBus messageBus, Messenger messenger)
	{
		base.init(storeManager, messageBus, messenger);
	}

	private void initializeMessages(FinishTourNode node)
	{
		// A forfeit shifts every step 2 earlier. For example, waitMessage goes from 2.9 to 0.9 and
		// scorecardTime from 10005.8 to 10003.8. The SequenceState objects in endStatesNoBragg are
		// changed in place.
		if (node.finish.forfeit)
		{
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(endStates);
			while (enumerator.MoveNext())
			{
				SequenceState state = (SequenceState)RuntimeServices.Coerce(enumerator.Current, typeof(SequenceState));
				state.time -= 2f;
				UnityRuntimeServices.Update(enumerator, state);
			}
			scorecardTime -= 2f;
		}
		PlayerConfig config = node.participants.player1.config;
		// The handler is subscribed before createAsync starts the load, and characterLoaded
		// unsubscribes it.
		CharacterModel.modelCreated.add((ICallable)new CallableDelegate(characterLoaded));
		// Levels below 5, and any forfeit, use model4 on a win and model5 on a loss. Otherwise
		// model6 is used for either result. For example, gameLevel 5 without a forfeit gives
		// model6 even after a loss.
		string id = ((node.config.gameLevel < 5 || node.finish.forfeit) ? ((!node.finish.won) ? CharacterModel.model5 : CharacterModel.model4) : CharacterModel.model6);
		CharacterModel.createAsync(config, id);
		if (node.finish.won)
		{
			RoundResult result = node.finish.tourResult.result;
			// Round values of 5 and above, compared as ints, get the winner text. Lower ones get
			// the won text followed by the round's title.
			if ((int)result >= 5)
			{
				finishMessage.message = StringsStore.Get("endTourWinner1");
				finishMessage.subMessage = StringsStore.Get("endTourWinner2");
			}
			else
			{
				finishMessage.message = StringsStore.Get("endTourWon1");
				finishMessage.subMessage = string.Format("{0} {1}", StringsStore.Get("endTourWon2"), TourProgress.roundTitle(node.finish.tourResult.result));
			}
		}
		else
		{
			RoundResult lostResult = node.finish.tourResult.result;
			// A loss at round value 5 or above gets the runner-up text unless it was a forfeit. A
			// forfeit there falls through to the lost text with the round title.
			if ((int)lostResult >= 5 && !node.finish.forfeit)
			{
				finishMessage.message = StringsStore.Get("endTourRunnerUp1");
				finishMessage.subMessage = StringsStore.Get("endTourRunnerUp2");
			}
			else
			{
				finishMessage.message = StringsStore.Get("endTourLost1");
				finishMessage.subMessage = string.Format("{0} {1}", StringsStore.Get("endTourLost2"), TourProgress.roundTitle(node.finish.tourResult.result));
			}
		}
		message = finishMessage.messageAlpha;
		subMessage = finishMessage.subMessageAlpha;
		buttons = finishMessage.buttonsAlpha;
		continueToScorecard = finishMessage.continueToScorecard;
		continueToMatchExit = finishMessage.continueToMatchExit;
		// Settings are doubles, so the count and the flags are compared with 1.0 and 0.0.
		double playedCount = App.Instance().storeManager.settingsStore.retrieve("tournamentPlayedCount");
		double round1Completed = App.Instance().storeManager.settingsStore.retrieve("challengeLevel5orTournamentRound1Completed");
		double secondStarted = App.Instance().storeManager.settingsStore.retrieve("secondTournamentStartedor10thChallengeCompleted");
		// The promotion route is taken if either test holds. One is a non-forfeit match at
		// gameLevel 0 with the round-1 flag still 0. The other is a tournament count of 1 with the
		// second-tournament flag still 0; this test ignores forfeit and level. For example, count
		// 1 with that flag 0 qualifies at any level.
		if ((!node.finish.forfeit && node.config.gameLevel == 0 && round1Completed == 0.0) || (secondStarted == 0.0 && 1.0 == playedCount))
		{
			continueToMatchExit.OnClick += new System.Action(continueButtonPressed);
			// Also makes showScorecard route the scorecard's continue button to
			// continueButtonPressed.
			showPromotionAd = true;
		}
		else
		{
			continueToMatchExit.OnClick += new System.Action(exit);
		}
		continueToScorecard.OnClick += new System.Action(skipToScorecard);
		// These parts start transparent. person is hidden later in characterLoaded.
		buttons.alpha = 0f;
		message.alpha = 0f;
		subMessage.alpha = 0f;
	}

	private void continueButtonPressed()
	{
		double playedCount = App.Instance().storeManager.settingsStore.retrieve("tournamentPlayedCount");
		double secondStarted = App.Instance().storeManager.settingsStore.retrieve("secondTournamentStartedor10thChallengeCompleted");
		PromotionBundleBase promotionBundleBase = null;
		// Dominator goes with the first tournament played and sets its flag. Any other case that
		// reaches here is the round-1 one: it shows Beacher and sets the round-1 flag.
		if (1.0 == playedCount && secondStarted == 0.0)
		{
			promotionBundleBase = PromotionBundleBase.create(PromotionBundleBase.PromotionName.Dominator, "tour");
			App.Instance().storeManager.settingsStore.store("secondTournamentStartedor10thChallengeCompleted", 1.0);
		}
		else
		{
			promotionBundleBase = PromotionBundleBase.create(PromotionBundleBase.PromotionName.Beacher, "tour");
			App.Instance().storeManager.settingsStore.store("challengeLevel5orTournamentRound1Completed", 1.0);
		}
		// exit is hooked only when a bundle was created, and it runs once that promotion closes.
		if ((UnityEngine.Object)promotionBundleBase != (UnityEngine.Object)null)
		{
			promotionBundleBase.promotionClosed.add((ICallable)new CallableDelegate(exit));
		}
	}

	/// <summary>
	/// Puts the finish result's trophy on the loaded model before passing it to the FinishMessage,
	/// hides its person channel, and re-enables the component.
	/// </summary>
	private void characterLoaded(CharacterModel character)
	{
		CharacterModel.modelCreated.remove((ICallable)new CallableDelegate(characterLoaded));
		character.trophy = (node as FinishTourNode).finish.trophy;
		finishMessage.person = character;
		person = finishMessage.personAlpha;
		person.alpha = 0f;
		enabled = true;
	}

	private void blurCourt(FinishTourNode node, double time)
	{
		messageBus.blurCourt.dispatch();
	}

	private void showMessage1(FinishTourNode node, double time)
	{
		// Fades multiply time by 5: time 0.1 gives alpha 0.5, and time 0.2 gives 1.
		person.alpha = (float)(time * 5.0);
	}

	private void showMessage2(FinishTourNode node, double time)
	{
		message.alpha = (float)(time * 5.0);
	}

	private void showMessage3(FinishTourNode node, double time)
	{
		subMessage.alpha = (float)(time * 5.0);
		buttons.alpha = (float)(time * 5.0);
	}

	private void waitMessage(FinishTourNode node, double time)
	{
		// Holds all four parts at exactly 1, whatever the fades last reached.
		person.alpha = (message.alpha = (subMessage.alpha = (buttons.alpha = 1f)));
	}

	private void hideMessage(FinishTourNode node, double time)
	{
		// Reverse fade for all four parts: time 0.1 gives 0.5, and time 0.2 gives 0.
		person.alpha = (message.alpha = (subMessage.alpha = (buttons.alpha = (float)(1.0 - time * 5.0))));
	}

	private void showScorecard(FinishTourNode node, double time)
	{
		// This block runs once. Destroying message and nulling it makes this test fail on later
		// calls. person and buttons are only zeroed.
		if (message)
		{
			person.alpha = (message.alpha = (subMessage.alpha = (buttons.alpha = 0f)));
			UnityEngine.Object.Destroy(message);
			message = null;
			UnityEngine.Object.Destroy(subMessage);
			subMessage = null;
		}
		// The scorecard is created once, at finalScoreCard depth, and it shows the same character
		// model, which already carries the trophy.
		if (!scorecard)
		{
			scorecard = ScorecardDisplay.create(node.config.numberOfSets, true);
			scorecard.setScore(node.participants, node.config.gameModeLogoName, node.config.gameType.scoreType);
			Vector3 localPosition = scorecard.transform.localPosition;
			localPosition.z = (float)GameDisplayDepths.finalScoreCard;
			scorecard.transform.localPosition = localPosition;
			scorecard.person = finishMessage.person;
			scorecard.alpha = 0f;
			if (showPromotionAd)
			{
				scorecard.continueButton.OnClick += new System.Action(continueButtonPressed);
			}
		}
		scorecard.alpha = (float)(time * 5.0);
	}

	protected override bool won => (node as FinishTourNode).finish.won;

	protected override string matchType => "Tour";

	protected override string formattedLocalizationStr(string localizedText)
	{
		FinishTourNode finishTourNode = (FinishTourNode)node;
		// Replaces every [EVENT NAME] with the tournament title and every [PLAYER NAME] with the
		// opponent's full name.
		localizedText = localizedText.Replace("[EVENT NAME]", finishTourNode.config.title).Replace("[PLAYER NAME]", finishTourNode.config.opponent.fullName);
		return localizedText;
	}

	protected override string flurryGameMode => "tour";
}
