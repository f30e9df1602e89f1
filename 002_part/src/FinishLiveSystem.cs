/*
 * Runs the end screen of a live match. Awake builds a FinishLiveNode from the parts on the scene's
 * FinishComponentWrapper. initializeMessages then sets won or lost text on a FinishMessage, starts
 * loading the character model and wires the buttons. The component stays disabled until
 * characterLoaded gets the model. The endStates callbacks blur the court, fade the message parts
 * in, hold them, fade them out and bring up the scorecard. On some challenge play counts, the exit
 * button opens a promotion first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class FinishLiveSystem : FinishBaseSystem
{
	private System.Collections.Generic.List<SequenceState> endStatesBragg;

	private System.Collections.Generic.List<SequenceState> endStatesNoBragg;

	/// <summary>
	/// Alpha channels of the FinishMessage parts that the sequence callbacks fade. person is set
	/// only once the character model has loaded.
	/// </summary>
	private AlphaChannel person;

	private AlphaChannel message;

	private AlphaChannel subMessage;

	public FinishMessage finishMessage;

	private AlphaChannel buttons;

	public FinishLiveSystem()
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
		// This is the timeline Awake assigns to endStates. The steps from 10005.8 on lie far past
		// the message hold that starts at 2.9. scorecardTime is set to that same 10005.8.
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
		// The component stays off until characterLoaded turns it back on, so Unity calls none of
		// its per-frame methods before the character model exists.
		enabled = false;
		FinishComponentWrapper finishComponentWrapper = (FinishComponentWrapper)UnityEngine.Object.FindObjectOfType(typeof(FinishComponentWrapper));
		FinishLive finish = finishComponentWrapper.GetComponent<FinishComponentWrapper>().finish as FinishLive;
		Participants participants = finishComponentWrapper.GetComponent<Participants>();
		Audio audio = finishComponentWrapper.GetComponent<Audio>();
		MatchConfig matchConfig = finishComponentWrapper.GetComponent<MatchConfigComponent>().matchConfig;
		// node is set only when all four parts are found. initializeMessages below reads
		// node.finish and node.participants from it.
		if (finish != null && participants && audio && matchConfig != null)
		{
			node = new FinishLiveNode(finish, participants, audio, matchConfig);
		}
		endStates = endStatesNoBragg;
		scorecardTime = 10005.8f;
		finishMessage = FinishMessage.create();
		Vector3 messagePosition = finishMessage.transform.localPosition;
		messagePosition.z = (float)GameDisplayDepths.scoreCard;
		finishMessage.transform.localPosition = messagePosition;
		initializeMessages((FinishLiveNode)node);
	}

	public override void init(StoreManager storeManager, MessageBus messageBus, Messenger messenger)
	{
		base.init(storeManager, messageBus, messenger);
	}

	private void initializeMessages(FinishLiveNode node)
	{
		// A forfeit moves every step 2 earlier. For example, blurCourt goes from 1.9 to -0.1,
		// waitMessage from 2.9 to 0.9, and scorecardTime from 10005.8 to 10003.8. SequenceState is
		// a class, so the shift changes the entries of endStatesNoBragg itself.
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
		// The handler is subscribed before the load starts, and characterLoaded removes it again
		// when the model arrives.
		CharacterModel.modelCreated.add((ICallable)new CallableDelegate(characterLoaded));
		if (node.finish.won)
		{
			finishMessage.message = StringsStore.Get("endLiveWon1");
			finishMessage.subMessage = StringsStore.Get("endLiveWon2");
			CharacterModel.createAsync(config, CharacterModel.model4);
		}
		else
		{
			finishMessage.message = StringsStore.Get("endLiveLost1");
			finishMessage.subMessage = StringsStore.Get("endLiveLost2");
			CharacterModel.createAsync(config, CharacterModel.model5);
		}

		// continueToScorecard and continueToMatchExit are not declared in this class. They and the
		// alpha channels all come from the FinishMessage.
		message = finishMessage.messageAlpha;
		subMessage = finishMessage.subMessageAlpha;
		buttons = finishMessage.buttonsAlpha;
		continueToScorecard = finishMessage.continueToScorecard;
		continueToMatchExit = finishMessage.continueToMatchExit;
		// Settings come back as doubles, so the play count and the flags are compared with 3.0,
		// 5.0, 10.0 and 0.0.
		double playedCount = App.Instance().storeManager.settingsStore.retrieve("challengePlayedCount");
		double level3Completed = App.Instance().storeManager.settingsStore.retrieve("finalBossDefeatedorChallengeLevel3Completed");
		double level5Completed = App.Instance().storeManager.settingsStore.retrieve("challengeLevel5orTournamentRound1Completed");
		double tenthCompleted = App.Instance().storeManager.settingsStore.retrieve("secondTournamentStartedor10thChallengeCompleted");
		// The promotion route needs a non-forfeit match and a play count of 3, 5 or 10 whose
		// matching flag is still 0. For example, playedCount 5 with level5Completed 0 qualifies,
		// but a count of 4, or 5 with the flag at 1, sends the button straight to exit.
		// showPromotionAd also routes the scorecard's continue button here.
		if (!node.finish.forfeit && ((3.0 == playedCount && level3Completed == 0.0) || (5.0 == playedCount && level5Completed == 0.0) || (10.0 == playedCount && tenthCompleted == 0.0)))
		{
			continueToMatchExit.OnClick += new System.Action(continueButtonPressed);
			showPromotionAd = true;
		}
		else
		{
			continueToMatchExit.OnClick += new System.Action(exit);
		}
		continueToScorecard.OnClick += new System.Action(skipToScorecard);
		// These parts start hidden. person gets its alpha of 0 in characterLoaded, because it is
		// still unset at this point.
		buttons.alpha = 0f;
		message.alpha = 0f;
		subMessage.alpha = 0f;
	}

	/// <summary>
	/// Chooses the bundle from the same play count that enabled the route, and sets that count's
	/// flag to 1 so the route is not taken for it again. A count of 3 gives Elite, 5 gives
	/// Dominator, and 10 keeps the default Beacher. exit is hooked only when a bundle was created,
	/// and it runs when that promotion closes.
	/// </summary>
	private void continueButtonPressed()
	{
		PromotionBundleBase promotionBundleBase = null;
		double playedCount = App.Instance().storeManager.settingsStore.retrieve("challengePlayedCount");
		PromotionBundleBase.PromotionName promotionName = PromotionBundleBase.PromotionName.Beacher;
		if (3.0 == playedCount)
		{
			promotionName = PromotionBundleBase.PromotionName.Elite;
			App.Instance().storeManager.settingsStore.store("finalBossDefeatedorChallengeLevel3Completed", 1.0);
		}
		else if (5.0 == playedCount)
		{
			promotionName = PromotionBundleBase.PromotionName.Dominator;
			App.Instance().storeManager.settingsStore.store("challengeLevel5orTournamentRound1Completed", 1.0);
		}
		else if (10.0 == playedCount)
		{
			App.Instance().storeManager.settingsStore.store("secondTournamentStartedor10thChallengeCompleted", 1.0);
		}
		promotionBundleBase = PromotionBundleBase.create(promotionName, "live");
		if ((UnityEngine.Object)promotionBundleBase != (UnityEngine.Object)null)
		{
			promotionBundleBase.promotionClosed.add((ICallable)new CallableDelegate(exit));
		}
	}

	/// <summary>
	/// Hands the loaded model to the FinishMessage, reads its person alpha channel and hides it,
	/// then re-enables the component turned off in Awake.
	/// </summary>
	private void characterLoaded(CharacterModel character)
	{
		CharacterModel.modelCreated.remove((ICallable)new CallableDelegate(characterLoaded));
		finishMessage.person = character;
		person = finishMessage.personAlpha;
		person.alpha = 0f;
		enabled = true;
	}

	private void blurCourt(FinishLiveNode node, double time)
	{
		messageBus.blurCourt.dispatch();
	}

	/// <summary>
	/// The fades scale time by 5, so time 0.1 gives alpha 0.5 and time 0.2 gives full alpha. The
	/// next step starts 0.3 later, at 2.3.
	/// </summary>
	private void showMessage1(FinishLiveNode node, double time)
	{
		person.alpha = (float)(time * 5.0);
	}

	private void showMessage2(FinishLiveNode node, double time)
	{
		message.alpha = (float)(time * 5.0);
	}

	private void showMessage3(FinishLiveNode node, double time)
	{
		subMessage.alpha = (float)(time * 5.0);
		buttons.alpha = (float)(time * 5.0);
	}

	private void waitMessage(FinishLiveNode node, double time)
	{
		// Pins all four alphas at exactly 1 for the hold, whatever value the fades last reached.
		person.alpha = (message.alpha = (subMessage.alpha = (buttons.alpha = 1f)));
	}

	private void hideMessage(FinishLiveNode node, double time)
	{
		// Reverse fade from 1: time 0.1 gives 0.5 and time 0.2 gives 0 for all four parts.
		person.alpha = (message.alpha = (subMessage.alpha = (buttons.alpha = (float)(1.0 - time * 5.0))));
	}

	private void showScorecard(FinishLiveNode node, double time)
	{
		// This block runs on the first call only. Once message is destroyed and set to null, the
		// test fails, so the zeroing and destruction happen once. person and buttons are zeroed
		// but not destroyed.
		if (message)
		{
			person.alpha = (message.alpha = (subMessage.alpha = (buttons.alpha = 0f)));
			UnityEngine.Object.Destroy(message);
			message = null;
			UnityEngine.Object.Destroy(subMessage);
			subMessage = null;
		}
		// The scorecard is made once, at finalScoreCard depth, and it shows the same character
		// model.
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

	protected override bool won => (node as FinishLiveNode).finish.won;

	protected override string matchType => "Live";

	protected override string formattedLocalizationStr(string localizedText)
	{
		FinishLiveNode finishLiveNode = (FinishLiveNode)node;
		// Every [EVENT NAME] becomes the match title, and every [PLAYER NAME] becomes the
		// opponent's full name.
		localizedText = localizedText.Replace("[EVENT NAME]", finishLiveNode.config.title).Replace("[PLAYER NAME]", finishLiveNode.config.opponent.fullName);
		return localizedText;
	}

	protected override string flurryGameMode => "live";
}
