/*
 * Runs the end screen of a training match. Awake builds a FinishTrainingNode and disables the
 * component. init then builds a three-step timeline, creates a PracticeResult panel and starts
 * loading the character model, whose arrival in characterLoaded re-enables the component. The last
 * step shows the panel fully and hooks its replay and exit events, and exit unhooks both before
 * leaving the match.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class FinishTrainingSystem : FinishBaseSystem
{
	private PracticeResult practiceResult;

	private CharacterModel character;

	public virtual void Awake()
	{
		enabled = false;
		FinishComponentWrapper finishComponentWrapper = (FinishComponentWrapper)UnityEngine.Object.FindObjectOfType(typeof(FinishComponentWrapper));
		FinishTraining finish = finishComponentWrapper.GetComponent<FinishComponentWrapper>().finish as FinishTraining;
		Participants participants = finishComponentWrapper.GetComponent<Participants>();
		Audio audio = finishComponentWrapper.GetComponent<Audio>();
		MatchConfig matchConfig = finishComponentWrapper.GetComponent<MatchConfigComponent>().matchConfig;
		if (finish != null && participants && audio && matchConfig != null)
		{
			node = new FinishTrainingNode(finish, participants, audio, matchConfig);
		}
	}

	/// <summary>
	/// This overload gets only a message bus, so the store manager and messenger reach the base as
	/// null. The timeline is built here because it depends on the node's forfeit flag.
	/// </summary>
	public override void init(MessageBus messageBus)
	{
		base.init(null, messageBus, null);
		initializeMessages((FinishTrainingNode)node);
	}

	private void initializeMessages(FinishTrainingNode node)
	{
		// A forfeit moves all three steps 0.2 earlier, so 0.2, 0.4 and 1 become 0, 0.2 and 0.8.
		// The Action cast on waitAtEnd selects this class's FinishTrainingNode version.
		endStates = new System.Collections.Generic.List<SequenceState>(new SequenceState[3]
		{
			new SequenceState(0.2f - ((!node.finish.forfeit) ? 0f : 0.2f), new CallableDelegate(blurCourt), continuous: false),
			new SequenceState(0.4f - ((!node.finish.forfeit) ? 0f : 0.2f), new CallableDelegate(showPracticeResult), continuous: true),
			new SequenceState(1f - ((!node.finish.forfeit) ? 0f : 0.2f), new CallableDelegate((Action<FinishTrainingNode, double>)waitAtEnd), continuous: false)
		});
		// The panel is created only when none exists, and it starts transparent at scoreCard
		// depth.
		if (!practiceResult)
		{
			practiceResult = PracticeResult.create(node.finish.won, node.config);
			Vector3 localPosition = practiceResult.transform.localPosition;
			localPosition.z = (float)GameDisplayDepths.scoreCard;
			practiceResult.transform.localPosition = localPosition;
			practiceResult.alpha = 0f;
		}
		// The handler is subscribed before the load starts. A win loads model4 and a loss loads
		// model5.
		CharacterModel.modelCreated.add((ICallable)new CallableDelegate(characterLoaded));
		if (node.finish.won)
		{
			CharacterModel.createAsync(node.participants.player1.config, CharacterModel.model4);
		}
		else
		{
			CharacterModel.createAsync(node.participants.player1.config, CharacterModel.model5);
		}
	}

	private void characterLoaded(CharacterModel character)
	{
		CharacterModel.modelCreated.remove((ICallable)new CallableDelegate(characterLoaded));
		this.character = character;
		practiceResult.person = this.character;
		practiceResult.alpha = 0f;
		enabled = true;
	}

	private void blurCourt(FinishTrainingNode node, double time)
	{
		messageBus.blurCourt.dispatch();
	}

	private void showPracticeResult(FinishTrainingNode node, double time)
	{
		// time multiplied by 5: time 0.1 gives alpha 0.5, and time 0.2 gives full alpha.
		practiceResult.alpha = (float)(time * 5.0);
	}

	protected virtual void waitAtEnd(FinishTrainingNode node, double time)
	{
		practiceResult.alpha = 1f;
		practiceResult.replayMatch.add((ICallable)new CallableDelegate(replay));
		practiceResult.exit.add((ICallable)new CallableDelegate(exit));
	}

	protected override void replay()
	{
		// The fade component goes on the panel's object, and replay is dispatched from the
		// transition's begin event rather than immediately.
		FadeTransition fadeTransition = practiceResult.gameObject.AddComponent<FadeTransition>();
		fadeTransition.begin.addOnce((ICallable)new CallableDelegate(() => messageBus.replay.dispatch()));
		StartCoroutine_Auto(fadeTransition.transit(1f, 0f, 0.2f, false));
	}

	protected override void exit()
	{
		practiceResult.replayMatch.remove((ICallable)new CallableDelegate(replay));
		practiceResult.exit.remove((ICallable)new CallableDelegate(exit));
		messageBus.exitMatch.dispatch();
	}

	public override void dispose()
	{
		// Destroys the panel's whole object and empties the timeline.
		UnityEngine.Object.Destroy(practiceResult.gameObject);
		endStates.Clear();
	}

	protected override bool won => (node as FinishTrainingNode).finish.won;

	protected override string matchType => "Training";

	protected override string flurryGameMode => "training";
}
