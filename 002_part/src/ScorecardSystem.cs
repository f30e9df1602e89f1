/*
 * Runs a pause scorecard overlay, fading it in and out and passing its button presses to the rest
 * of the game. Awake builds a ScorecardNode from the scorecard, display and config on this object
 * and the Participants on the object named match. Update polls flags on the Scorecard (show, hide,
 * forfeit, sound, continue, reset), clears each and dispatches messageBus and messenger signals,
 * while showTime and hideTime drive the fade. The setters must supply messageBus and messenger
 * before the first Update; control may stay null.
 */
using Boo.Lang.Runtime;
using UnityEngine;


[System.Serializable]
public class ScorecardSystem : MonoBehaviour
{
	private UserControl control;
	private MessageBus messageBus;
	private Messenger messenger;
	private ScorecardNode node;
	private GameObject match;
	/// <summary>
	/// Last sound choice, used to restore the right sound button after a cancelled forfeit or a
	/// reset.
	/// </summary>
	private bool muted;

	public ScorecardSystem()
	{
	}

	public virtual void setMessageBus( MessageBus messageBus )
	{
		this.messageBus=messageBus;
	}
	
	public virtual void setMessenger( Messenger messenger )
	{
		this.messenger=messenger;
	}

	public virtual void setControl( UserControl control )
	{
		this.control=control;
	}

	public virtual void Awake()
	{
		match=GameObject.Find( "match" );
		node=new ScorecardNode();
		node.scorecard=(Scorecard) ((Component)this).gameObject.GetComponent(typeof(Scorecard));
		node.participants=(Participants) match.GetComponent(typeof(Participants));
		node.display=(STDisplay) ((Component)this).gameObject.GetComponent(typeof(STDisplay));
		node.matchConfig=((MatchConfigComponent) ((Component)this).gameObject.GetComponent(typeof(MatchConfigComponent))).matchConfig;
	}
	
	/// <summary>
	/// Shows the scorecard fully opaque with no fade, detaches input, marks it paused and announces
	/// it as showing; unlike the startShow path it sends no pause or blur signal.
	/// </summary>
	public virtual void pauseInstantaneously()
	{
		Scorecard scorecard=node.scorecard;
		node.display.visible=true;
		scorecard.container.alpha=1;
		scorecard.startShow=false;
		if( control!=null )
		{
			control.detach();
		}
		scorecard.paused=true;
		scorecard.showTime=0;
		scorecard.hideTime=0;
		scorecard.container.hiding=false;
		scorecard.container.isShowing=true;
		messenger.scorecardShowing.dispatch();
	}
	
	public virtual void Update()
	{
		ScorecardSystem scorecardSystem=this;
		float deltaTime=Time.deltaTime;
		Scorecard scorecard=node.scorecard;
		// Starting a show blurs the court, sets alpha 0 and detaches input; the fade itself is
		// driven by showTime below.
		if( scorecard.startShow )
		{
			messageBus.blurCourt.dispatch();
			node.display.visible=true;
			scorecard.container.alpha=0;
			if( control!=null )
			{
				control.detach();
			}
			if( scorecard.paused )
			{
				// The game pause is requested only for a pausing scorecard.
				messageBus.pause.dispatch();
			}
			scorecard.startShow=false;
		}
		if( scorecard.startHide )
		{
			messageBus.unBlurCourt.dispatch();
			if( scorecard.restartGameOnHide )
			{
				messageBus.preparePoint.dispatch();
			}
			messenger.scorecardHiding.dispatch();
			messenger.resuming.dispatch();
			scorecard.startHide=false;
			// hiding stays true until the fade out ends, so continued won't call removeScorecard
			// meanwhile.
			scorecard.container.hiding=true;
		}
		// The show fade comes first; the hide fade runs only once showTime is 0.
		if( scorecard.showTime>0 )
		{
			scorecard.showTime-=deltaTime;
			if( scorecard.showTime>0 )
			{
				// Alpha rises as time runs out: with a 0.5 transition time and 0.25 left, alpha is
				// 0.5.
				scorecard.container.alpha=(float) (1-scorecard.showTime/Scorecard.scorecardTransitionTime);
				scorecard.container.isShowing=false;
			}
			else
			{
				scorecard.showTime=0;
				scorecard.container.alpha=1;
				messenger.scorecardShowing.dispatch();
				scorecard.container.isShowing=true;
			}
		}
		else
		{
			if( scorecard.hideTime>0 )
			{
				scorecard.hideTime-=deltaTime;
				if( scorecard.hideTime>0 )
				{
					// Alpha falls in step with the hide time left.
					scorecard.container.alpha=(float) (scorecard.hideTime/Scorecard.scorecardTransitionTime);
				}
				else
				{
					// End of the hide: resume only if paused, start the point if asked, hide the
					// display and give input back.
					scorecard.hideTime=0;
					scorecard.container.alpha=0;
					if( scorecard.paused )
					{
						scorecard.paused=false;
						messageBus.resume.dispatch();
					}
					messageBus.hideScorecardComplete.dispatch();
					if( scorecard.restartGameOnHide )
					{
						messageBus.startPoint.dispatch();
						scorecard.restartGameOnHide=false;
					}
					node.display.visible=false;
					scorecard.container.hiding=false;
					if( control!=null )
					{
						control.attach();
					}
				}
			}
		}
		// Forfeit swaps the card for the confirmation dialogue and hides every button.
		if( scorecard.forfeit )
		{
			scorecard.forfeit=false;
			scorecard.forfeitDialogue.gameObject.SetActive( true );
			scorecard.container.card.gameObject.SetActive( false );
			scorecard.pauseButtonHeartbeat.gameObject.SetActive( false );
			scorecard.pauseButtonDisplay.gameObject.SetActive( false );
			scorecard.soundOnBtn.gameObject.SetActive( false );
			scorecard.soundOffBtn.gameObject.SetActive( false );
			scorecard.forfeitBtn.gameObject.SetActive( false );
			scorecard.container.enabled=false;
			messenger.scorecardHiding.dispatch();
		}
		if( scorecard.soundOn )
		{
			scorecard.soundOn=false;
			scorecardSystem.turnSoundOn( scorecard );
		}
		if( scorecard.soundOff )
		{
			scorecard.soundOff=false;
			scorecardSystem.turnSoundOff( scorecard );
		}
		if( scorecard.forfeitConfirmed )
		{
			scorecard.forfeitConfirmed=false;
			scorecard.forfeitDialogue.gameObject.SetActive( false );
			// A confirmed forfeit ends the match and leaves the container disabled.
			messageBus.forfeitMatch.dispatch();
			messenger.matchForfeitDialogue.dispatch( true );
			scorecard.container.enabled=false;
		}
		if( scorecard.forfeitCancelled )
		{
			scorecard.forfeitCancelled=false;
			scorecard.forfeitDialogue.gameObject.SetActive( false );
			scorecard.pauseButtonHeartbeat.gameObject.SetActive( true );
			scorecard.pauseButtonDisplay.gameObject.SetActive( true );
			scorecard.forfeitBtn.gameObject.SetActive( true );
			scorecard.container.enabled=true;
			scorecard.container.card.gameObject.SetActive( true );
			// Sound buttons are restored from the last choice.
			if( muted )
			{
				scorecard.soundOnBtn.gameObject.SetActive( false );
				scorecard.soundOffBtn.gameObject.SetActive( true );
			}
			else
			{
				scorecard.soundOnBtn.gameObject.SetActive( true );
				scorecard.soundOffBtn.gameObject.SetActive( false );
			}
			messenger.matchForfeitDialogue.dispatch( false );
			messenger.scorecardShowing.dispatch();
		}
		if( scorecard.continued )
		{
			scorecard.continued=false;
			// Ignored while a hide is already under way.
			if( !scorecard.container.hiding )
			{
				scorecard.container.removeScorecard();
			}
		}
		if( scorecard.resetScorecard )
		{
			scorecard.resetScorecard=false;
			scorecard.forfeitDialogue.gameObject.SetActive( false );
			scorecard.pauseButtonHeartbeat.gameObject.SetActive( true );
			scorecard.pauseButtonDisplay.gameObject.SetActive( true );
			scorecard.forfeitBtn.gameObject.SetActive( true );
			scorecard.container.enabled=true;
			scorecard.container.card.gameObject.SetActive( true );
			scorecard.container.alpha=0;
			scorecard.startHide=true;
			// startHide with a tiny hideTime makes the next frame run the hide path and finish it
			// at once, so resume, hideScorecardComplete and input reattachment happen with no
			// visible fade.
			scorecard.hideTime=.0001f;
			if( muted )
			{
				scorecard.soundOnBtn.gameObject.SetActive( false );
				scorecard.soundOffBtn.gameObject.SetActive( true );
			}
			else
			{
				scorecard.soundOnBtn.gameObject.SetActive( true );
				scorecard.soundOffBtn.gameObject.SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// Shows the on button, sends soundOn and volume 1, and clears muted.
	/// </summary>
	private void turnSoundOn( Scorecard scorecard )
	{
		scorecard.soundOnBtn.gameObject.SetActive( true );
		scorecard.soundOffBtn.gameObject.SetActive( false );
		messageBus.soundOn.dispatch();
		messenger.changedVolume.dispatch(1);
		muted=false;
	}
	
	/// <summary>
	/// Mirror of turnSoundOn: volume 0 and muted set.
	/// </summary>
	private void turnSoundOff( Scorecard scorecard )
	{
		scorecard.soundOnBtn.gameObject.SetActive( false );
		scorecard.soundOffBtn.gameObject.SetActive( true );
		messageBus.soundOff.dispatch();
		messenger.changedVolume.dispatch(0);
		muted=true;
	}
}
