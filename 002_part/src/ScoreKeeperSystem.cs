using UnityEngine;
using System;
using System.Collections.Generic;
 
/// <summary>
/// Turns each frame's point events into serve stats, points, games, sets and the match result; only
/// one event is handled per entity each frame.
/// </summary>
[System.Serializable]
public class ScoreKeeperSystem : MonoBehaviour
{

 	private MessageBus messageBus;
    private Messenger messenger;
    private Engine engine;
    public List<MatchNode> nodeList;
    
    public virtual void init(MessageBus messageBus, Messenger messenger, Engine engine)
    {
        this.messageBus = messageBus;
        this.messenger = messenger;
        this.engine = engine;

    }
    
    public void Start ()
    {
        nodeList = new List<MatchNode>();

        foreach (Match nodeGameObject in engine.entityParent.GetComponentsInChildren<Match>())
        {
            PointState pointState = nodeGameObject.GetComponent<PointState>();
            Participants participants = nodeGameObject.GetComponent<Participants>();
            MatchEvents matchEvents = nodeGameObject.GetComponent<MatchEvents>();
            Audio audio = nodeGameObject.GetComponent<Audio>();
            MatchConfigComponent config = nodeGameObject.GetComponent<MatchConfigComponent>();
            Pause pause = nodeGameObject.GetComponent<Pause>();
            GameState gameState = nodeGameObject.GetComponent<GameState>();

            if (pointState && participants && matchEvents && audio && config && pause && gameState){
				// Both players are told at start whether the match is scored as plain points,
				// before any point is played.
				participants.server.score.gameTypePoints = (config.matchConfig.gameType.scoreType == "points");
				participants.receiver.score.gameTypePoints = (config.matchConfig.gameType.scoreType == "points");
                nodeList.Add(new MatchNode(nodeGameObject, pointState, participants, matchEvents, audio, config.matchConfig, pause, gameState));
			}
        }
    }

	
    public void Update()
    {
        for(int i = 0; i < nodeList.Count; i++){
            MatchNode node = nodeList[i] as MatchNode;
			// The events are checked in priority order; if several are set in one frame only the
			// first is handled.
			if(node.events.pointWonServer)
                pointWonServer(node);
			else if(node.events.pointWonReceiver)
                pointWonReceiver(node);
			else if(node.events.serveOut)
                processServeOut(node);
			else if(node.events.serveNetCord || node.events.serveNoSwing)
                processServeNetCord(node);
        }
    }
	
	//trigger the check system to pask the next serve
	private void processServeNetCord(MatchNode node)
	{
		messageBus.preparePoint.dispatch();
		messageBus.startPoint.dispatch();
	}
    
    //called when the server skips the ball on the serve
	private void processServeOut(MatchNode node)
    {	
      
        //reset to normal speed
		node.participants.server.state.serveSpeed = 0;
		
		if (node.participants.server.state.secondServe == true) 
		{
             //increase the double faults 
			 node.participants.server.scoreConfig.doubleFaults++;
			 
			 //the server lost the point
			 pointWonReceiver(node);
		} 
		else 
		{
		     //set the second server to true
			node.participants.server.state.secondServe = true;
			
			//prepare the next serve
			messageBus.preparePoint.dispatch();
			messageBus.startPoint.dispatch();
			
		}
    }
	
	
	//called when the server wins or gets a forced error from the serve
	private void pointWonServer(MatchNode node)
	{
		//update the total number of serves
		node.participants.server.scoreConfig.serve1Total++;
		
		//if the server serves for a second time
		if(node.participants.server.state.secondServe)
			node.participants.server.scoreConfig.serve2Won++;
		else{
			node.participants.server.scoreConfig.serve1In++;
			node.participants.server.scoreConfig.serve1Won++;
		}
		
		//only increments if it is a breakpoint
		if(node.config.gameType.scoreType != "points" && node.participants.server.score.tieBreak == false && node.participants.receiver.score.points >= 3 && (node.participants.receiver.score.points > node.participants.server.score.points))
		{
			node.participants.server.scoreConfig.breakpointsExposed++;
			node.participants.server.scoreConfig.breakpointsSaved++;
		}
		
		//if the event says its a winner
		if(node.point.winner)
		{
			//if the server was serving then its an Ace
            if(node.participants.server.state.isServing) {
                node.participants.server.scoreConfig.aces++;
                messenger.aceHit.dispatch(node.participants.server.config, node.participants.receiver.config);
            } else {
                //increment the server winners
                node.participants.server.scoreConfig.winners++;
                messenger.winnerHit.dispatch(node.participants.server.config, node.participants.receiver.config);
            }
		}

		processPointWon(node, node.participants.server, node.participants.receiver);
		
	}
	
	//called when the receiver wins a point or the server double faults
	private void pointWonReceiver(MatchNode node)
	{
		//update the total number of serves
		node.participants.server.scoreConfig.serve1Total++;
		
		//if the server served for a first time
		if(!node.participants.server.state.secondServe)
			node.participants.server.scoreConfig.serve1In++;		

		//only increments if it is a breakpoint
		if(node.config.gameType.scoreType != "points" && node.participants.server.score.tieBreak == false && node.participants.receiver.score.points >= 3 && (node.participants.receiver.score.points > node.participants.server.score.points))
			node.participants.server.scoreConfig.breakpointsExposed++;

		
		//if the event says its a winner
		if(node.point.winner)
		{
			//the reciever wins it by a winner
			node.participants.receiver.scoreConfig.winners++;
            messenger.winnerHit.dispatch(node.participants.receiver.config, node.participants.server.config);
		}
		
		processPointWon(node, node.participants.receiver, node.participants.server);
	}

    /// <summary>
    /// Both scoring paths need the winner and loser, not the server and receiver, since either side
    /// may win.
    /// </summary>
    private void processPointWon(MatchNode node, PlayerEntityWrapper winner, PlayerEntityWrapper loser)
	{
		if(node.config.gameType.scoreType == "points")
			processPointWonTypePoints(node, winner, loser);
		else
			processPointWonTypeGamesSets(node, winner, loser);
	}

    //called when the score type is points
    private void processPointWonTypePoints(MatchNode node, PlayerEntityWrapper winner, PlayerEntityWrapper loser)
    {
		// The fastest serve always goes to the server, whoever won the point.
		if(node.participants.server.state.serveSpeed > node.participants.server.score.fastestServe)
			node.participants.server.score.fastestServe = node.participants.server.state.serveSpeed;
			
		node.participants.server.state.serveSpeed = 0;
		
		winner.score.incrementPoints ();
		
		//if its the end of the match
        if (winner.score.points > node.config.gameType.gameLength - 1 && loser.score.points <= winner.score.points - 2) {
            messageBus.pointComplete.dispatch();
            matchWon(node, winner, loser);
		} else {
			
			int totalPoints = winner.score.points + loser.score.points;
            // The serve changes after every odd total, so after the first point and then every two
            // points, as in a tie-break.
            if (totalPoints % 2 == 1)
                switchServer(node.participants);

			messageBus.notifyScore.dispatch (node.participants.server.score.points, node.participants.receiver.score.points, true);
            messageBus.preparePoint.dispatch();
            messageBus.startPoint.dispatch();	
			
			// Both players share one service side, which flips every point.
			node.participants.player1.state.serviceSide = node.participants.player2.state.serviceSide = -node.participants.player1.state.serviceSide;
			node.participants.player1.state.secondServe = node.participants.player2.state.secondServe = false;
			
            messageBus.pointComplete.dispatch();
            messenger.scoreChanged.dispatch ();
		}
       
    }
    //called when it is a tie break or games and sets
    private void processPointWonTypeGamesSets(MatchNode node, PlayerEntityWrapper winner, PlayerEntityWrapper loser)
    {
		//if this point has the fastest serve so far then set the player score
		if(node.participants.server.state.serveSpeed > node.participants.server.score.fastestServe)
			node.participants.server.score.fastestServe = node.participants.server.state.serveSpeed;
			
		node.participants.server.state.serveSpeed = 0;
		
		winner.score.incrementPoints ();

		//check to see if they are in an advantage or tie break
		//if its a tie break is there a difference of 1 or 2
		if (winner.score.tieBreak) {
            // A tie-break needs at least 7 points and a lead of two.
            if (winner.score.points > 6 && loser.score.points <= winner.score.points - 2) {
                gameWon(node, winner, loser);

			} else {
                //check to see if we need to change the server
                int totalPoints = winner.score.points + loser.score.points;
                if (totalPoints % 2 == 1)
                    switchServer(node.participants);

                messageBus.notifyScore.dispatch (node.participants.server.score.points, node.participants.receiver.score.points, true);
                messageBus.preparePoint.dispatch ();
                messageBus.startPoint.dispatch ();
            }

		} else { //there is no tie break

			 //check for advantage
			if ((winner.score.points > 3 && loser.score.points <= winner.score.points - 2)) {
                gameWon(node, winner, loser);

			} else {
                //check for deuce
                if (winner.score.points > 3 && loser.score.points > 3) {
                    // At deuce past 3-3 both scores drop by one, so the score stays at 3-3 or 4-3
                    // and a running count can't grow without end.
                    winner.score.points--;
                    loser.score.points--;
                    node.gameState.numDeuces++;
                    messageBus.notifyDeuces.dispatch (node.gameState.numDeuces);
                }
                messageBus.notifyScore.dispatch (node.participants.server.score.points, node.participants.receiver.score.points, false);
                messageBus.preparePoint.dispatch ();
                messageBus.startPoint.dispatch ();
            }
		}

		node.participants.player1.state.serviceSide = node.participants.player2.state.serviceSide = -node.participants.player1.state.serviceSide;
		node.participants.player1.state.secondServe = node.participants.player2.state.secondServe = false;
		
		messageBus.pointComplete.dispatch();
		messenger.scoreChanged.dispatch ();
      		
    }
    
	//called when a game is won
	private void gameWon(MatchNode node, PlayerEntityWrapper winner, PlayerEntityWrapper loser)
	{
		//call the appropriate game won function
        switch (node.config.gameType.scoreType) {
            case "sets":
                gameWonTypeSets(node, winner, loser);
                break;
            case "games":
                gameWonTypeGames(node, winner, loser);
                break;
        }
	}

    //called when the score types is sets
    private void gameWonTypeSets(MatchNode node, PlayerEntityWrapper winner, PlayerEntityWrapper loser)
    {
		node.participants.server.scoreConfig.serviceGames++;
		
        winner.score.incrementGames ();

		// Set numbers start at 1, so the first set is index 1.
		int setIndex = node.participants.player1.score.sets + node.participants.player2.score.sets + 1;

        Debug.Log("processPointWon winner=" + winner.score.games + " looser=" + loser.score.games) ;
        // Set when player1 is behind 0-5 in games, to give the comeback achievement if player1
        // then wins the set.
        if (loser == node.participants.player1 && winner.score.games == 5 && loser.score.games == 0) {
            //If the player loses a set 5-0, then they automatically achieve the ‘Fire in my Belly’ achievement that they would otherwise achieve by winning a set 7-5 or higher,
            Debug.Log("playerOpponent05Score=true");
            node.participants.playerOpponent05Score = true;
        }
		
		node.participants.player1.scoreConfig.setScore(setIndex, node.participants.player1.score.games);
		node.participants.player2.scoreConfig.setScore(setIndex, node.participants.player2.score.games);

	
		
		// The deuce count starts at 1, not 0, for each new game.
		node.gameState.numDeuces = 1;
		winner.score.points = 0;
		loser.score.points = 0;

        //if we are in a tie break
        if (winner.score.tieBreak)
        {
            winner.score.sets++;
            check05Achievement(node, winner);
            winner.score.games = 0;
            loser.score.games = 0;
            // More than half the sets wins; for best of 3, 2 sets is above 1.5.
            if (winner.score.sets > node.match.numberOfSets * 0.5f)
            {
                //the player won!
                matchWon(node, winner, loser);
                return;
            }
        } else if (winner.score.games >= 6 && loser.score.games <= winner.score.games - 2) {
            winner.score.sets++;
            check05Achievement(node, winner);
        
			winner.score.games = 0;
			loser.score.games = 0;

			if(winner.score.sets > node.match.numberOfSets * 0.5f)
			{
				//the player won!
				matchWon(node, winner, loser);
				return;
			}
        }
        messageBus.notifyMessage.dispatch("overlayGame");

        //if the player was in a tie break do not switch around the server
        if (winner.score.tieBreak)
        {
            //set the tie break bool to false
            winner.score.tieBreak = false;
            loser.score.tieBreak = false;

            //check to see if we need to chage the the next game and switch the server
            int totalPoints = winner.score.points + loser.score.points;
            // Points were reset to zero above, so this is always true and the server always
            // changes after a tie-break.
            if (totalPoints / 2 % 2 == 0)
                switchServer(node.participants);
        } else
        {
		      //switch the opposite player with the server
        switchServer(node.participants);
}
		
        
		//tie break at 6-6 unless it is the final set (always at flushingMeadows)
		if(winner.score.games == 6 && loser.score.games == 6)
			if((node.config.venue.id == "flushingMeadows") || (winner.score.sets + loser.score.sets < (node.match.numberOfSets - 1)))
			{
				winner.score.tieBreak = true;
				loser.score.tieBreak = true;
		}

		// Each new game starts on the same service side.
		node.participants.server.state.serviceSide = -1;
        node.participants.receiver.state.serviceSide = -1;

        messageBus.gameComplete.dispatch();
        messageBus.showScorecard.dispatch();
		
		int totalGames = winner.score.games + loser.score.games;

        // Players change ends after odd game totals, and also at 0-0 when a set has just ended.
        if (totalGames == 0 || totalGames % 2 == 1)
            messageBus.changeEnds.dispatch(false);

		
		if(node.config.venue.crowd)
			node.audio.play(Sound.Instance().Encourage);
    }
   

	
	//called when thee score type is not sets
	private void gameWonTypeGames(MatchNode node, PlayerEntityWrapper winner, PlayerEntityWrapper loser)
    {
		node.participants.server.scoreConfig.serviceGames++;
		
		winner.score.incrementGames ();
		
		int setIndex = node.participants.player1.score.sets + node.participants.player2.score.sets + 1;
		
	   if (loser == node.participants.player1 && winner.score.games == 5 && loser.score.games == 0) {
            //If the player loses a set 5-0, then they automatically achieve the ‘Fire in my Belly’ achievement that they would otherwise achieve by winning a set 7-5 or higher,
            Debug.Log("playerOpponent05Score=true");
            node.participants.playerOpponent05Score = true;
      }


		node.participants.player1.scoreConfig.setScore(setIndex, node.participants.player1.score.games);
		node.participants.player2.scoreConfig.setScore(setIndex, node.participants.player2.score.games);
		
		
		node.gameState.numDeuces = 1;
		winner.score.points = 0;
		loser.score.points = 0;

      	// Games mode is one set won by more than half of gameLength games; with a length of 6, 4
      	// games are needed.
      	if(winner.score.games > node.config.gameType.gameLength * 0.5f)
        {
			check05Achievement(node, winner);
            winner.score.sets = 0;
            loser.score.sets = 0;
            matchWon(node, winner, loser);
		} 
		else 
		{

            messageBus.notifyMessage.dispatch("overlayGame");
            switchServer(node.participants);

			node.participants.server.state.serviceSide = -1;
            node.participants.receiver.state.serviceSide = -1;
       

            messageBus.gameComplete.dispatch();
            messageBus.showScorecard.dispatch();
		

			int totalGames = winner.score.games + loser.score.games;
            if (totalGames == 0 || totalGames % 2 == 1)
            {
				messageBus.changeEnds.dispatch(false);
			}

			if(node.config.venue.crowd)
				node.audio.play(Sound.Instance().Encourage);

		}
    }

    /// <summary>
    /// The flag is always cleared here, so it only counts for the set in which the 0-5 score
    /// happened.
    /// </summary>
    private void check05Achievement(MatchNode node, PlayerEntityWrapper winner) {
        if (node.config.gameType.scoreType == "sets" && node.participants.playerOpponent05Score && node.participants.player1 == winner) {
            Debug.Log("Player has won set fire return from the dead");
           App.Instance().storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.partoftheFurniture");
        }
        node.participants.playerOpponent05Score = false;
    }

    /// <summary>
    /// Only the roles are swapped; the player1 and player2 entries stay the same.
    /// </summary>
    private void switchServer(Participants match)
	{
        Debug.Log("switchServer");
		PlayerEntityWrapper oldServer = match.server;
		match.server = match.receiver;
		match.receiver = oldServer;
	}
	
    //called when the player wins this match
	private void matchWon(MatchNode node, PlayerEntityWrapper winner, PlayerEntityWrapper loser)
	{
         Debug.Log("matchWon");

		messageBus.notifyMessage.dispatch("overlayGameSetMatch");

		if(node.config.venue.crowd)
			node.audio.play(Sound.Instance().MatchOver);
		
		winner.score.won = true;
		loser.score.won = false;
		
		// matchWon and matchLost are separate flags on each player and are only set here, never
		// cleared.
		winner.events.matchWon = true;
		loser.events.matchLost = true;
		
		messageBus.matchComplete.dispatch();
	}
	
}
