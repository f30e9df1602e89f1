/*
 * Builds a normal match through the base creator, then adds a TutorialState component to it. It
 * wires that component to the scene's TutorialOverlay object and to the overlay's child animation
 * and instruction panel. It also subscribes the component's pointComplete to the bus's stopPoint
 * signal.
 */
using System;

[System.Serializable]

public class TutorialEntityCreator : EntityCreator
{
	public TutorialEntityCreator (MessageBus messageBus) : base(messageBus)
	{
	}

	public override UnityEngine.GameObject createMatch (MatchConfig config, UnityEngine.GameObject player1, UnityEngine.GameObject player2, bool isPlayer1Server, UnityEngine.GameObject ball, CourtBackgroundCreator bgCreator)
	{
		UnityEngine.GameObject obj = base.createMatch (config, player1, player2, isPlayer1Server, ball, bgCreator);
		
		TutorialState game;
		
		game = ((TutorialState)(obj.AddComponent (typeof(TutorialState))));
		game.overlay = ((UnityEngine.GameObject)UnityEngine.GameObject.Find ("TutorialOverlay"));
		game.swipe = ((UnityEngine.Animation)game.overlay.GetComponentInChildren (typeof(UnityEngine.Animation)));
		game.panel = ((TutorialInstruction)game.overlay.GetComponentInChildren (typeof(TutorialInstruction)));
		game.overlay.SetActive (false);
		
		double depth;
		
		depth = GameDisplayDepths.tutorialOverlay;
		
		UnityEngine.Vector3 temp;
		
		temp = game.overlay.transform.position;
		
		float temp2;
		
		temp.z = temp2 = (float)depth;
		
		UnityEngine.Vector3 temp3;
		
		// Vector3 is a struct, so the position is copied, its z is changed, and the copy is
		// written back. Assigning transform.position.z directly would not compile.
		game.overlay.transform.position = temp3 = temp;
		
		((SignalBase)messageBus.stopPoint).add (new CallableAction (game.pointComplete));
		
		return obj;
	}

	private sealed class CallableAction : Boo.Lang.ICallable
	{
		private readonly System.Action action;

		public CallableAction (System.Action action)
		{
			this.action = action;
		}

		/// <summary>
		/// Adapts a parameterless action to Boo's ICallable so it can be added to a signal. Any
		/// signal arguments are ignored, and null is returned.
		/// </summary>
		public object Call (object[] args)
		{
			this.action ();
			return null;
		}
	}
}
