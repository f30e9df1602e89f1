/*
 * Keeps each scoreboard's text and its sliding drawer panel in step with the match score. Start
 * collects every Scoreboard under engine.entityParent that also carries participants and match
 * config, wraps it in a ScoreboardNode and fills its labels. Each Update then polls flags on every
 * Scoreboard. checkForBreak rewrites the labels and picks one drawer message (tie-break, break,
 * set, match or championship point, deuce) by the match's scoreType. A nonzero serve speed is
 * shown once, and any open drawer is moved along by its countdown. init must run before Start,
 * since Start reads engine.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using Object=UnityEngine.Object;


[System.Serializable]
public class ScoreboardSystem : MonoBehaviour, Disposable
{
	/// <summary>
	/// Full time in seconds a drawer stays out; each Scoreboard copies it into its own countdown
	/// when a drawer opens, and the slide out uses the first 0.2 seconds of it.
	/// </summary>
	private double drawerCountdown;
	private MessageBus messageBus;
	private Engine engine;
	/// <summary>
	/// Filled once in Start and walked by Update every frame.
	/// </summary>
	public List<ScoreboardNode> nodeList;
	/// <summary>
	/// Holds the node Update is working on; after the loop it still holds the last node.
	/// </summary>
	public ScoreboardNode node;
	/// <summary>
	/// Scaled frame time from the latest Update, handed to updateDrawer.
	/// </summary>
	public double time;

	public ScoreboardSystem()
	{
		drawerCountdown=2.5f;
		nodeList=new List<ScoreboardNode>();
	}
	
	/// <summary>
	/// Must be called before Start, because Start reads engine.entityParent.
	/// </summary>
	public virtual void init( MessageBus messageBus, Engine engine )
	{
		this.messageBus=messageBus;
		this.engine=engine;
	}
	
	public virtual void Start()
	{
		ScoreboardSystem scoreboardSystem=this;
		Scoreboard[] componentsInChildren=engine.entityParent.GetComponentsInChildren<Scoreboard>();
		for(int i=0; i<componentsInChildren.Length; i++)
		{
			Scoreboard scoreboard=componentsInChildren[i];
			ParticipantsComponent participantsComponent=scoreboard.GetComponent<ParticipantsComponent>();
			MatchConfigComponent matchConfigComponent=scoreboard.GetComponent<MatchConfigComponent>();
			// Scoreboards lacking either component are skipped and never updated.
			if( participantsComponent!=null && matchConfigComponent!=null )
			{
				List<ScoreboardNode> list=nodeList;
				Scoreboard nodeScoreboard=scoreboard;
				Participants participants=participantsComponent.participants;
				list.Add( new ScoreboardNode(nodeScoreboard,participants,matchConfigComponent.matchConfig) );
				// The node just added is the last item, so its labels are filled straight away.
				scoreboardSystem.addToDisplay( nodeList[nodeList.Count-1] );
			}
		}
	}
	
	/// <summary>
	/// Writes the starting points, games and sets for both players, marks who serves and sets the
	/// upper-cased short names; the break-check methods later rewrite all of these but the names.
	/// </summary>
	private void addToDisplay( ScoreboardNode node )
	{
		Score player1Score=node.participants.player1.score;
		Score player2Score=node.participants.player2.score;
		Score serverScore=node.participants.server.score;
		Score receiverScore=node.participants.receiver.score;
		node.scoreboard.points1.text=player1Score.pointsName;
		node.scoreboard.games1.text=player1Score.games.ToString();
		node.scoreboard.sets1.text=player1Score.sets.ToString();
		node.scoreboard.points2.text=player2Score.pointsName;
		node.scoreboard.games2.text=player2Score.games.ToString();
		node.scoreboard.sets2.text=player2Score.sets.ToString();
		node.scoreboard.server1.enabled = node.participants.server==node.participants.player1;
		node.scoreboard.server2.enabled = node.participants.server==node.participants.player2;
		node.scoreboard.name1.text=node.participants.player1.config.shortName.ToUpper();
		node.scoreboard.name2.text=node.participants.player2.config.shortName.ToUpper();
	}

	private void Update()
	{
		ScoreboardSystem scoreboardSystem=this;
		// Frame time is multiplied by STCommon.frameRateMulitipler, so drawer countdowns run on
		// that scaled time.
		time=Time.deltaTime * STCommon.frameRateMulitipler;
		for (int i=0; i<nodeList.Count; i++)
		{
			node=nodeList[i];
			if( node.scoreboard.checkForBreak )
			{
				scoreboardSystem.updateAndCheckForBreak( node );
				// Cleared after handling, so each raise of the flag is processed once.
				node.scoreboard.checkForBreak=false;
			}
			if( node.scoreboard.drawer!=Scoreboard.DrawerType.none )
			{
				scoreboardSystem.updateDrawer( node.scoreboard, time );
			}
			// shownServeSpeed stops the speed being shown again every frame while serveSpeed stays
			// above zero.
			if( !node.scoreboard.shownServeSpeed && node.participants.server.state.serveSpeed>0 )
			{
				scoreboardSystem.displayServe( node.scoreboard, node.participants.server.state.serveSpeed );
				node.scoreboard.shownServeSpeed=true;
			}
		}
	}
	
	/// <summary>
	/// Counts the drawer down and places its sprite. With a 2.5 second drawer, the sprite slides
	/// from initialPosition to drawnOutPosition while the countdown goes from 2.5 to 2.3, then
	/// stays out. Only with hideDrawer set does it slide back in the last 0.2 seconds and close at
	/// zero, setting drawer to none; without hideDrawer it stays out after the countdown passes
	/// zero.
	/// </summary>
	private void updateDrawer( Scoreboard scoreboard, double time )
	{
		scoreboard.drawerCountdown-=time;
		if( scoreboard.hideDrawer && scoreboard.drawerCountdown<=0 )
		{
			scoreboard.drawerSprite.transform.localPosition=scoreboard.initialPosition;
			scoreboard.drawer=Scoreboard.DrawerType.none;
			scoreboard.hideDrawer=false;
		}
		else if( scoreboard.hideDrawer && scoreboard.drawerCountdown<0.2f )
		{
			// Fraction 1 - countdown/0.2 runs from 0 to 1; at countdown 0.1 the sprite is halfway
			// back.
			scoreboard.drawerSprite.transform.localPosition=Vector3.Lerp(scoreboard.drawnOutPosition,scoreboard.initialPosition,(float) (1-scoreboard.drawerCountdown/0.2f));
		}
		else
		{
			if( scoreboard.drawerCountdown>drawerCountdown-0.2f )
			{
				// Fraction (2.5 - countdown)/0.2: at countdown 2.4 the sprite is halfway out.
				scoreboard.drawerSprite.transform.localPosition=Vector3.Lerp(scoreboard.initialPosition,scoreboard.drawnOutPosition,(float) ((drawerCountdown-scoreboard.drawerCountdown)/0.2f));
			}
			else
			{
				// Snaps to the drawn-out position only when the sprite's local y differs from the
				// scoreboard's local y.
				if( scoreboard.drawerSprite.transform.localPosition.y!=scoreboard.transform.localPosition.y )
				{
					scoreboard.drawerSprite.transform.localPosition=scoreboard.drawnOutPosition;
				}

			}
		}
	}
	
	/// <summary>
	/// Picks the rule by the match's scoreType string; any value other than sets, games or points
	/// updates nothing, not even the labels.
	/// </summary>
	private void updateAndCheckForBreak( ScoreboardNode node )
	{
		ScoreboardSystem scoreboardSystem=this;
		string text=node.match.gameType.scoreType;
		if( text=="sets" )
		{
			scoreboardSystem.updateAndCheckForBreakTypeSets( node );
		}
		else
		{
			if( text=="games" )
			{
				scoreboardSystem.updateAndCheckForBreakTypeGames( node );
			}
			else
			{
				if( text=="points" )
				{
					scoreboardSystem.updateAndCheckForBreakTypePoints( node );
				}
			}
		}
	}
	
	private void updateAndCheckForBreakTypeSets( ScoreboardNode node )
	{
		ScoreboardSystem scoreboardSystem=this;
		Score player1Score=node.participants.player1.score;
		Score player2Score=node.participants.player2.score;
		Score serverScore=node.participants.server.score;
		Score receiverScore=node.participants.receiver.score;
		node.scoreboard.points1.text=player1Score.pointsName;
		node.scoreboard.games1.text=player1Score.games.ToString();
		node.scoreboard.sets1.text=player1Score.sets.ToString();
		node.scoreboard.points2.text=player2Score.pointsName;
		node.scoreboard.games2.text=player2Score.games.ToString();
		node.scoreboard.sets2.text=player2Score.sets.ToString();
		node.scoreboard.server1.enabled = node.participants.server==node.participants.player1;
		node.scoreboard.server2.enabled = node.participants.server==node.participants.player2;
		// In a tie-break, a player at 6 or more points with the lead has set point, or match point
		// when holding (numberOfSets-1)/2 sets (2 in a best of 5). The receiver is checked first;
		// anything else shows the plain tie-break notice.
		if (serverScore.tieBreak)
		{
			if( receiverScore.points>=6 && receiverScore.points>serverScore.points )
			{
				if( receiverScore.sets==(node.match.numberOfSets-1)/2 )
				{
					scoreboardSystem.displayMatchOrChampPoints( node.match, node.scoreboard, receiverScore.points, serverScore.points );
				}
				else
				{
					scoreboardSystem.displaySetPoints( node.scoreboard, receiverScore.points, serverScore.points );
				}
			}
			else if( serverScore.points>=6 && serverScore.points>receiverScore.points )
			{
				if( serverScore.sets==(node.match.numberOfSets-1)/2 )
				{
					scoreboardSystem.displayMatchOrChampPoints( node.match, node.scoreboard, serverScore.points, receiverScore.points );
				}
				else
				{
					scoreboardSystem.displaySetPoints( node.scoreboard, serverScore.points, receiverScore.points );
				}
			}
			else
			{
				scoreboardSystem.displayTieBreak( node.scoreboard );
			}
		}
		else if( receiverScore.points>=3 && receiverScore.points>serverScore.points )
		{
			if (receiverScore.games >= 5 && receiverScore.games > serverScore.games)
			{
				if (receiverScore.sets == (node.match.numberOfSets-1)/2)
				{
					scoreboardSystem.displayMatchOrChampPoints( node.match, node.scoreboard, receiverScore.points, serverScore.points );
				}
				else
				{
					scoreboardSystem.displaySetPoints( node.scoreboard, receiverScore.points, serverScore.points );
				}
			}
			else
			{
				// The point lead is the number of break points, so 3 against 1 gives 2.
				int breakPoints=receiverScore.points-serverScore.points;
				scoreboardSystem.displayBreakPoints( node.scoreboard, breakPoints );
			}
		}
		else if( serverScore.points>=3 && serverScore.points>receiverScore.points )
		{
			if (serverScore.games >= 5 && serverScore.games > receiverScore.games)
			{
				if (serverScore.sets == (node.match.numberOfSets-1)/2)
				{
					scoreboardSystem.displayMatchOrChampPoints( node.match, node.scoreboard, serverScore.points, receiverScore.points );
				}
				else
				{
					scoreboardSystem.displaySetPoints( node.scoreboard, serverScore.points, receiverScore.points );
				}
			}
		}
		else if( serverScore.points==3 && receiverScore.points==3 )
		{
			scoreboardSystem.displayDeuce( node.scoreboard, node.scoreboard.numDeuces );
		}
	}
	
	/// <summary>
	/// Games scoring: (gameLength-1)/2 is the games threshold, so gameLength 7 gives 3.
	/// </summary>
	private void updateAndCheckForBreakTypeGames( ScoreboardNode node )
	{
		ScoreboardSystem scoreboardSystem=this;
		Score player1Score=node.participants.player1.score;
		Score player2Score=node.participants.player2.score;
		Score serverScore=node.participants.server.score;
		Score receiverScore=node.participants.receiver.score;
		node.scoreboard.points1.text=player1Score.pointsName;
		node.scoreboard.games1.text=player1Score.games.ToString();
		node.scoreboard.sets1.text=player1Score.sets.ToString();
		node.scoreboard.points2.text=player2Score.pointsName;
		node.scoreboard.games2.text=player2Score.games.ToString();
		node.scoreboard.sets2.text=player2Score.sets.ToString();
		node.scoreboard.server1.enabled = node.participants.server==node.participants.player1;
		node.scoreboard.server2.enabled = node.participants.server==node.participants.player2;
		if( receiverScore.points>=3 && receiverScore.points>serverScore.points )
		{
			// At or over the threshold and not behind in games, a receiver on exactly the
			// threshold gets match or championship point and one past it gets set point; otherwise
			// it is break point. With gameLength 7, 3 games against 2 gives match point.
			if( receiverScore.games>=(node.match.gameType.gameLength-1)/2 && receiverScore.games>=serverScore.games )
			{
				if( receiverScore.games==(node.match.gameType.gameLength-1)/2 )
				{
					scoreboardSystem.displayMatchOrChampPoints( node.match, node.scoreboard, receiverScore.points, serverScore.points );
				}
				else
				{
					scoreboardSystem.displaySetPoints( node.scoreboard, receiverScore.points, serverScore.points );
				}
			}
			else
			{
				int breakPoints=receiverScore.points-serverScore.points;
				scoreboardSystem.displayBreakPoints( node.scoreboard, breakPoints );
			}
		}
		else if( serverScore.points>=3 && serverScore.points>receiverScore.points )
		{
			// Same test for a leading server, with no drawer when under the threshold.
			if( serverScore.games>=(node.match.gameType.gameLength-1)/2 && serverScore.games>=receiverScore.games )
			{
				if( serverScore.games==(node.match.gameType.gameLength-1)/2 )
				{
					scoreboardSystem.displayMatchOrChampPoints( node.match, node.scoreboard, serverScore.points, receiverScore.points );
				}
				else
				{
					scoreboardSystem.displaySetPoints( node.scoreboard, serverScore.points, receiverScore.points );
				}
			}
		}
		else if( serverScore.points==3 && receiverScore.points==3 )
		{
			scoreboardSystem.displayDeuce( node.scoreboard, node.scoreboard.numDeuces );
		}
	}
	
	/// <summary>
	/// Points scoring compares points with gameLength directly: at least gameLength-1 points and
	/// the lead gives match or championship point, so with gameLength 11 a 10-8 score gives 2.
	/// </summary>
	private void updateAndCheckForBreakTypePoints( ScoreboardNode node )
	{
		ScoreboardSystem scoreboardSystem=this;
		Score player1Score=node.participants.player1.score;
		Score player2Score=node.participants.player2.score;
		Score serverScore=node.participants.server.score;
		Score receiverScore=node.participants.receiver.score;
		node.scoreboard.points1.text=player1Score.pointsName;
		node.scoreboard.games1.text=player1Score.games.ToString();
		node.scoreboard.sets1.text=player1Score.sets.ToString();
		node.scoreboard.points2.text=player2Score.pointsName;
		node.scoreboard.games2.text=player2Score.games.ToString();
		node.scoreboard.sets2.text=player2Score.sets.ToString();
		node.scoreboard.server1.enabled = node.participants.server==node.participants.player1;
		node.scoreboard.server2.enabled = node.participants.server==node.participants.player2;
		if( receiverScore.points>=node.match.gameType.gameLength-1 && receiverScore.points>serverScore.points )
		{
			if( receiverScore.points>=node.match.gameType.gameLength-1 && serverScore.points<=receiverScore.points-1 )
			{
				scoreboardSystem.displayMatchOrChampPoints( node.match, node.scoreboard, receiverScore.points, serverScore.points );
			}
		}
		else if( serverScore.points>=node.match.gameType.gameLength-1 && serverScore.points>receiverScore.points && serverScore.points>=node.match.gameType.gameLength-1 && receiverScore.points<=serverScore.points-1 )
		{
			scoreboardSystem.displayMatchOrChampPoints( node.match, node.scoreboard, serverScore.points, receiverScore.points );
		}
	}
	
	private void displayTieBreak( Scoreboard scoreboard )
	{
		ScoreboardSystem scoreboardSystem=this;
		// Localized tie-break text, shown in the tieBreak drawer.
		string text=StringsStore.Get( "hudTieBreak" );
		scoreboard.drawerText.text=text;
		scoreboardSystem.showDrawer( scoreboard.tieBreak, scoreboard );
	}
	
	private void displayBreakPoints( Scoreboard scoreboard, double numBreakPoints )
	{
		ScoreboardSystem scoreboardSystem=this;
		// A count of 1 uses the singular string; any other count is prefixed, so 2 gives "2 "
		// followed by the plural string.
		string text=((!(numBreakPoints==1))?(RuntimeServices.op_Addition(RuntimeServices.op_Addition(numBreakPoints," "),StringsStore.Get("hudBreakPointPlural"))):(StringsStore.Get("hudBreakPoint")));
		scoreboard.drawerText.text=text;
		scoreboardSystem.showDrawer( scoreboard.breakPoint, scoreboard );
	}
	
	private void displaySetPoints( Scoreboard scoreboard, int winnerPoints, int loserPoints )
	{
		ScoreboardSystem scoreboardSystem=this;
		// A 6-4 tie-break lead gives 2 set points.
		int pointLead=winnerPoints-loserPoints;
		string text=((pointLead!=1)?(RuntimeServices.op_Addition(RuntimeServices.op_Addition(pointLead," "),StringsStore.Get("hudSetPointPlural"))):(StringsStore.Get("hudSetPoint")));
		scoreboard.drawerText.text=text;
		scoreboardSystem.showDrawer( scoreboard.setPoint, scoreboard );
	}
	
	private void displayMatchOrChampPoints( MatchConfig config, Scoreboard scoreboard, int winnerPoints, int loserPoints )
	{
		ScoreboardSystem scoreboardSystem=this;
		int pointLead=winnerPoints-loserPoints;
		string text=null;
		// Championship matches use the championship-point strings, others the match-point strings;
		// the singular or plural choice works as in displaySetPoints.
		if( config.isChampionship )
		{
			text=((pointLead!=1)?(RuntimeServices.op_Addition(RuntimeServices.op_Addition(pointLead," "),StringsStore.Get("hudChampPointPlural"))):(StringsStore.Get("hudChampPoint")));
		}
		else
		{
			text=((pointLead!=1)?(RuntimeServices.op_Addition(RuntimeServices.op_Addition(pointLead," "),StringsStore.Get("hudMatchPointPlural"))):(StringsStore.Get("hudMatchPoint")));
		}
		scoreboard.drawerText.text=text;
		scoreboardSystem.showDrawer( scoreboard.matchPoint, scoreboard );
	}
	
	private void displayDeuce( Scoreboard scoreboard, double numDeuces )
	{
		ScoreboardSystem scoreboardSystem=this;
		// The count is added in brackets only after the first deuce, so 3 gives " (3)".
		string text=((!(numDeuces>1))?(string.Empty):(RuntimeServices.op_Addition(RuntimeServices.op_Addition(" (",numDeuces),")")));
		scoreboard.drawerText.text=RuntimeServices.op_Addition(StringsStore.Get("overlayDeuce"),text);
		scoreboardSystem.showDrawer( scoreboard.deuceDrawer, scoreboard );
		// The deuce drawer stays out; shownNumDeuces lets a later serve speed replace it.
		scoreboard.hideDrawer=false;
		scoreboard.shownNumDeuces=true;
	}
	
	private void displayServe( Scoreboard scoreboard, double speed )
	{
		ScoreboardSystem scoreboardSystem=this;
		// The speed is dropped while another drawer is open and set to stay out, unless
		// shownNumDeuces is set; a drawer already due to hide is replaced.
		if( scoreboard.drawer!=Scoreboard.DrawerType.none && !scoreboard.hideDrawer && !scoreboard.shownNumDeuces )
		{
			return;
		}
		// Scales by 10 before STUtils.Round and divides by 10 after, then appends " mph".
		scoreboard.drawerText.text=RuntimeServices.op_Addition((STUtils.Round((float)(speed*10f))/10).ToString()," mph");
		scoreboardSystem.showDrawer( scoreboard.speedDrawer, scoreboard );
		// The serve speed drawer hides itself when its countdown ends.
		scoreboard.hideDrawer=true;
	}
	
	/// <summary>
	/// Reopening the drawer already shown cancels hiding. If it was already sliding back, with
	/// under 0.2 left, the countdown is mirrored: 0.05 becomes 2.45, so it slides out again from
	/// the same place. Any other drawer resets the sprite and starts a full countdown.
	/// </summary>
	private void showDrawer( Scoreboard.DrawerType drawer, Scoreboard scoreboard )
	{
		if( scoreboard.drawer!=Scoreboard.DrawerType.none && scoreboard.drawer==drawer )
		{
			if( scoreboard.hideDrawer && scoreboard.drawerCountdown<0.2f )
			{
				scoreboard.drawerCountdown=drawerCountdown-scoreboard.drawerCountdown;
			}
			scoreboard.hideDrawer=false;
		}
		else
		{
			scoreboard.drawerSprite.transform.localPosition=scoreboard.initialPosition;
			scoreboard.drawer=drawer;
			scoreboard.drawerCountdown=drawerCountdown;
			scoreboard.hideDrawer=false;
		}
	}

	public virtual void dispose()
	{
		// Only disables the component, which stops Update; the nodes are kept.
		enabled=false;
	}
}
