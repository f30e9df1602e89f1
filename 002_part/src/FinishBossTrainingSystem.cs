/*
 * Runs the end of a boss training match: a faded-in character with a win or loss message, then a
 * scorecard, and after a first win that isn't a replay, a level progress panel. Awake builds the
 * node from components on the FinishComponentWrapper object, picks the timeline and starts
 * creating a character model asynchronously. The component stays disabled, so no timeline step
 * runs, until characterLoaded receives the model. Entries at 9999 and 999999 lie far beyond normal
 * play time, so the clock waits before them. The Continue buttons reach them by jumping timer
 * through skipToScorecard and skipToLevelProgress.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FinishBossTrainingSystem : FinishBaseSystem
{
	/// <summary>
	/// Timeline with a showBragging step before the final wait; Awake selects the no-brag timeline
	/// instead.
	/// </summary>
	private List<SequenceState> endStatesBragg;

	private List<SequenceState> endStatesNoBragg;

	private AlphaChannel person;

	private AlphaChannel message;

	private AlphaChannel subMessage;

	private CharacterModel character;

	public FinishMessage finishMessage;

	public PracticeLevelProgress levelProgress;

	private double levelProgressTime;

	private AlphaChannel buttons;

	/// <summary>
	/// Each entry is start time, callback and continuous flag. Fade entries are continuous and
	/// start 0.3 apart, while waitMessage and waitAtEnd run once. The cast on waitAtEnd picks this
	/// class's FinishTrainingNode overload, not the base one taking FinishBaseNode.
	/// </summary>
	public FinishBossTrainingSystem()
	{
		endStatesBragg = new List<SequenceState>(new SequenceState[9]
		{
			new SequenceState(1.9f, blurCourt, false),
			new SequenceState(2, showMessage1, true),
			new SequenceState(2.3f, showMessage2, true),
			new SequenceState(2.6f, showMessage3, true),
			new SequenceState(2.9f, waitMessage, false),
			new SequenceState(9999, hideMessage, true),
			new SequenceState(9999.3f, showScorecard, true),
			new SequenceState(9999.5f, showBragging, true),
			new SequenceState(10000, (System.Action<FinishTrainingNode, double>)waitAtEnd, false)
		});
		endStatesNoBragg = new List<SequenceState>(new SequenceState[8]
		{
			new SequenceState(1.9f, blurCourt, false),
			new SequenceState(2, showMessage1, true),
			new SequenceState(2.3f, showMessage2, true),
			new SequenceState(2.6f, showMessage3, true),
			new SequenceState(2.9f, waitMessage, false),
			new SequenceState(9999, hideMessage, true),
			new SequenceState(9999.3f, showScorecard, true),
			new SequenceState(9999.8f, (System.Action<FinishTrainingNode, double>)waitAtEnd, false)
		});
	}

	public virtual void Awake()
	{
		// Disabled so Update doesn't run the timeline before the character model exists;
		// showMessage1 needs person, which characterLoaded sets.
		enabled = false;
		FinishComponentWrapper wrapper = (FinishComponentWrapper)Object.FindObjectOfType(typeof(FinishComponentWrapper));
		FinishTraining finish = wrapper.GetComponent<FinishComponentWrapper>().finish as FinishTraining;
		Participants participants = wrapper.GetComponent<Participants>();
		Audio audio = wrapper.GetComponent<Audio>();
		MatchConfig matchConfig = wrapper.GetComponent<MatchConfigComponent>().matchConfig;
		// node is left unset unless all four pieces were found.
		if (finish != null && participants && audio && matchConfig != null)
		{
			node = new FinishTrainingNode(finish, participants, audio, matchConfig);
		}
		endStates = endStatesNoBragg;
		// Matches hideMessage's time, so skipToScorecard lands on it; a forfeit shifts both by the
		// same amount.
		scorecardTime = 9999.0;
		finishMessage = FinishMessage.create();
		Vector3 position = finishMessage.transform.localPosition;
		position.z = (float)GameDisplayDepths.scoreCard;
		finishMessage.transform.localPosition = position;
		initializeMessages((FinishTrainingNode)node);
	}

	public override void init(StoreManager storeManager, MessageBus messageBus, Messenger messenger)
	{
		base.init(storeManager, messageBus, messenger);
	}

	private void initializeMessages(FinishTrainingNode node)
	{
		if (node.finish.forfeit)
		{
			// A forfeit starts every entry 2 seconds earlier. blurCourt moves from 1.9 to -0.1 and
			// fires on the first frame, and showMessage1 moves from 2 to 0. Each entry is copied
			// out, changed and stored back by index.
			for (int i = 0; i < endStates.Count; i++)
			{
				SequenceState sequenceState = endStates[i];
				sequenceState.time -= 2f;
				endStates[i] = sequenceState;
			}
			scorecardTime -= 2.0;
		}
		if (!node.config.isReplay && node.finish.won)
		{
			// Only a first win that isn't a replay gets the level progress steps, appended after
			// waitAtEnd and not shifted by the forfeit loop. levelProgressTime equals the
			// showLevelProgress entry, so skipToLevelProgress lands on it.
			endStates.AddRange(new List<SequenceState>(new SequenceState[3]
			{
				new SequenceState(999999f, hideScorecard, true),
				new SequenceState(999999.3f, showLevelProgress, true),
				new SequenceState(999999.8f, waitAfterLevelProgress, false)
			}));
			levelProgressTime = 999999.3f;
		}
		PlayerConfig config = node.participants.player1.config;
		// Subscribed before createAsync starts, so the created model isn't missed.
		CharacterModel.modelCreated.add(characterLoaded);
		if (node.finish.won)
		{
			finishMessage.message = StringsStore.Get("endClubWon1");
			finishMessage.subMessage = StringsStore.Get("endClubWon2");
			CharacterModel.createAsync(config, CharacterModel.model4);
		}
		else
		{
			if (GameModes.isFinalBoss(node.config.id))
			{
				finishMessage.message = StringsStore.Get("endFinalClubLost1");
				finishMessage.subMessage = StringsStore.Get("endFinalClubLost2");
			}
			else
			{
				finishMessage.message = StringsStore.Get("endClubLost1");
				finishMessage.subMessage = StringsStore.Get("endClubLost2");
			}
			CharacterModel.createAsync(config, CharacterModel.model5);
		}
		message = finishMessage.messageAlpha;
		subMessage = finishMessage.subMessageAlpha;
		buttons = finishMessage.buttonsAlpha;
		continueToScorecard = finishMessage.continueToScorecard;
		continueToMatchExit = finishMessage.continueToMatchExit;
		continueToScorecard.OnClick += skipToScorecard;
		continueToMatchExit.OnClick += exitOrSkipToLevelProgress;
		buttons.alpha = 0f;
		message.alpha = 0f;
		subMessage.alpha = 0f;
		// Replays and losses need no level progress panel, so setup ends here.
		if (node.config.isReplay || !node.finish.won)
		{
			return;
		}
		// Maps gameLevel to a rank: 7 is Intermediate, 14 Advance, 21 Pro and 22 SuperStar, with
		// anything else Novice. Pro and SuperStar also store a setting flag.
		ProgressStore.TrainingLevel level = ProgressStore.TrainingLevel.Novice;
		if (node.config.gameLevel == 7)
		{
			level = ProgressStore.TrainingLevel.Intermediate;
		}
		if (node.config.gameLevel == 14)
		{
			level = ProgressStore.TrainingLevel.Advance;
		}
		if (node.config.gameLevel == 21)
		{
			level = ProgressStore.TrainingLevel.Pro;
		}
		if (node.config.gameLevel == 22)
		{
			level = ProgressStore.TrainingLevel.SuperStar;
		}
		if (level == ProgressStore.TrainingLevel.Pro)
		{
			App.Instance().storeManager.settingsStore.store("level3BossDefeated", 1.0);
		}
		else if (level == ProgressStore.TrainingLevel.SuperStar)
		{
			App.Instance().storeManager.settingsStore.store("finalBossDefeatedorChallengeLevel3Completed", 1.0);
		}
		levelProgress = PracticeLevelProgress.create(level);
		levelProgress.transform.localPosition = new Vector3(0f, 0f, (float)GameDisplayDepths.practiceLevelProgress);
		// Created hidden; showLevelProgress fades it in.
		levelProgress.alpha = 0f;
	}

	private void characterLoaded(CharacterModel character)
	{
		// Unsubscribes first, so only the first model created is taken.
		CharacterModel.modelCreated.remove(characterLoaded);
		this.character = character;
		finishMessage.person = character;
		person = finishMessage.personAlpha;
		person.alpha = 0f;
		// Enabling starts Update and with it the timeline.
		enabled = true;
	}

	private void blurCourt(FinishTrainingNode node, double time)
	{
		messageBus.blurCourt.dispatch();
	}

	private void showMessage1(FinishTrainingNode node, double time)
	{
		// Fades in over 0.2 of elapsed time: at timer 2.1, which is 0.1 after the 2.0 start, alpha
		// is 0.5. The next entry starts 0.3 later and stops these calls.
		person.alpha = (float)(time * 5.0);
	}

	private void showMessage2(FinishTrainingNode node, double time)
	{
		message.alpha = (float)(time * 5.0);
	}

	private void showMessage3(FinishTrainingNode node, double time)
	{
		subMessage.alpha = (float)(time * 5.0);
		buttons.alpha = (float)(time * 5.0);
	}

	private void waitMessage(FinishTrainingNode node, double time)
	{
		// Runs once at 2.9 to set every part fully visible; the timeline then holds until Continue
		// jumps timer to 9999.
		person.alpha = message.alpha = subMessage.alpha = buttons.alpha = 1f;
	}

	private void hideMessage(FinishTrainingNode node, double time)
	{
		// Fades everything out over 0.2: an elapsed time of 0.1 gives alpha 0.5.
		person.alpha = message.alpha = subMessage.alpha = buttons.alpha = (float)(1.0 - time * 5.0);
	}

	private void showScorecard(FinishTrainingNode node, double time)
	{
		// Unity's null check makes this block run once. message is destroyed and nulled on the
		// first call, while this continuous entry keeps being called.
		if (message)
		{
			person.alpha = message.alpha = subMessage.alpha = buttons.alpha = 0f;
			Object.Destroy(message);
			message = null;
			Object.Destroy(subMessage);
			subMessage = null;
		}
		// The scorecard is created hidden on the first call only, and the line below fades it in
		// on every call.
		if (!scorecard)
		{
			scorecard = ScorecardDisplay.create(node.config.numberOfSets, true);
			scorecard.setScore(node.participants, node.config.gameModeLogoName, node.config.gameType.scoreType);
			Vector3 localPosition = scorecard.transform.localPosition;
			localPosition.z = (float)GameDisplayDepths.finalScoreCard;
			scorecard.transform.localPosition = localPosition;
			scorecard.person = finishMessage.person;
			scorecard.alpha = 0f;
		}
		scorecard.alpha = (float)(time * 5.0);
	}

	protected virtual void exitOrSkipToLevelProgress()
	{
		// Used by the message's exit button and, after a share, by Continue: a first win that
		// isn't a replay skips to level progress, and anything else exits the match.
		FinishTrainingNode finishTrainingNode = (FinishTrainingNode)node;
		if (!finishTrainingNode.config.isReplay && finishTrainingNode.finish.won)
		{
			skipToLevelProgress();
		}
		else
		{
			exit();
		}
	}

	/// <summary>
	/// An overload chosen by the constructor's cast, not an override. It shows the person and hooks
	/// Continue whether or not a promotion ad is shown.
	/// </summary>
	protected virtual void waitAtEnd(FinishTrainingNode node, double time)
	{
		scorecard.alpha = 1f;
		person.alpha = 1f;
		if (!node.config.isReplay && node.finish.won)
		{
			scorecard.continueButton.OnClick += skipToLevelProgress;
		}
		else
		{
			scorecard.continueButton.OnClick += exit;
		}
		scorecard.facebookButton.OnClick += facbookButtonClicked;
		scorecard.twitterButton.OnClick += twitterButtonClicked;
		messageBus.partialCleanup.dispatch();
	}

	private void hideScorecard(FinishTrainingNode node, double time)
	{
		scorecard.alpha = (float)(1.0 - time * 5.0);
	}

	/// <summary>
	/// Jumping from the final wait to 999999.3 makes the next Update fire hideScorecard with
	/// elapsed 0.3, giving alpha -0.5. showLevelProgress then fires with elapsed 0.
	/// </summary>
	private void skipToLevelProgress()
	{
		if (scorecard != null)
		{
			scorecard.continueButton.OnClick -= skipToLevelProgress;
		}
		if (timer < levelProgressTime)
		{
			timer = levelProgressTime;
		}
	}

	private void showLevelProgress(FinishTrainingNode node, double time)
	{
		// levelProgress alpha is still 0 only on the first call, so the person is handed over and
		// the scorecard hidden once.
		if (levelProgress.alpha == 0f)
		{
			levelProgress.person = character;
			scorecard.alpha = 0f;
		}
		levelProgress.alpha = (float)(time * 5.0);
	}

	private void waitAfterLevelProgress(FinishTrainingNode node, double time)
	{
		levelProgress.alpha = 1f;
		// This entry is not continuous, so exit is added to ok a single time.
		levelProgress.ok.add(exit);
	}

	/// <summary>
	/// Reads the result from node, so it needs the node Awake built.
	/// </summary>
	protected override bool won => (node as FinishTrainingNode).finish.won;

	protected override string matchType => "Boss";

	/// <summary>
	/// Picks the boss name from the mode. Novice, intermediate and advance give the boss string
	/// plus 1, 2 or 3, the final boss gets its own string, and any other mode gets an empty name.
	/// "Level /#" then becomes "Level #" followed by that name, and "[PLAYER NAME]" becomes the
	/// opponent's full name.
	/// </summary>
	protected override string formattedLocalizationStr(string localizedText)
	{
		string bossName = string.Empty;
		FinishTrainingNode finishTrainingNode = (FinishTrainingNode)node;
		if (GameModes.isNovice(finishTrainingNode.config.id))
		{
			bossName = StringsStore.Get("boss") + "1";
		}
		else if (GameModes.isIntermediate(finishTrainingNode.config.id))
		{
			bossName = StringsStore.Get("boss") + "2";
		}
		else if (GameModes.isAdvance(finishTrainingNode.config.id))
		{
			bossName = StringsStore.Get("boss") + "3";
		}
		else if (GameModes.isFinalBoss(finishTrainingNode.config.id))
		{
			bossName = StringsStore.Get("superBoss");
		}
		localizedText = localizedText.Replace("Level /#", "Level #" + bossName).Replace("[PLAYER NAME]", finishTrainingNode.config.opponent.fullName);
		return localizedText;
	}

	protected override string flurryGameMode => "training";

	/// <summary>
	/// After a share, Continue goes to level progress on a first win and exits otherwise, as the
	/// message's exit button does.
	/// </summary>
	protected override System.Action continueButtonCallback => exitOrSkipToLevelProgress;
}
