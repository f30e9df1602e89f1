/*
 * Fills a scorecard screen loaded from Resources with each player's set scores and serve
 * statistics. create instantiates the prefab and stores the set count, and setScore later uses
 * that count to choose which set columns show a score, a dash or nothing. Awake ensures an
 * AlphaChannel exists, and both the alpha property and the person setter depend on it, so they
 * must run after Awake. setScore reads both players' Score and ScoreConfig from Participants and
 * writes the text straight into the assigned text meshes.
 */
using System;
using UnityEngine;

public class ScorecardDisplay : MonoBehaviour
{
	public tk2dUIItem continueButton;
	public tk2dUIItem twitterButton;
	public tk2dUIItem facebookButton;
	public tk2dUIItem screenTouchListener;
	
	public Transform _characterTransform;
	AlphaChannel _alpha;
	
	/// <summary>
	/// Set only by create. An instance made any other way keeps 0, so setScore blanks set columns
	/// two to five.
	/// </summary>
	int numberOfSets;
	
	public tk2dTextMesh first;
	public tk2dTextMesh ace;
	public tk2dTextMesh fastest;
	public tk2dTextMesh winner;
	public tk2dTextMesh total;
	public tk2dTextMesh breakpoints;

	public tk2dTextMesh p1name1;
	public tk2dTextMesh p2name1;

	public tk2dTextMesh p1name2;
	public tk2dTextMesh p2name2;
	
	
	public tk2dTextMesh p1set1;
	public tk2dTextMesh p2set1;
	
	public tk2dTextMesh p1set2;
	public tk2dTextMesh p2set2;
	
	public tk2dTextMesh p1set3;
	public tk2dTextMesh p2set3;
	
	public tk2dTextMesh p1set4;
	public tk2dTextMesh p2set4;
	
	public tk2dTextMesh p1set5;
	public tk2dTextMesh p2set5;
	
	
	
	public tk2dTextMesh p1first;
	public tk2dTextMesh p1ace;
	public tk2dTextMesh p1fastest;
	public tk2dTextMesh p1winner;
	public tk2dTextMesh p1total;
	public tk2dTextMesh p1breakpoints;

	public tk2dTextMesh p2first;
	public tk2dTextMesh p2ace;
	public tk2dTextMesh p2fastest;
	public tk2dTextMesh p2winner;
	public tk2dTextMesh p2total;
	public tk2dTextMesh p2breakpoints;
	
	
	
	public LogoInit logo;


	/// <summary>
	/// Forwards to the AlphaChannel, so the person's channel, once added to it, follows too.
	/// </summary>
	public virtual float alpha {
		get { 
			return _alpha.alpha; 
		} 
		set { 
			_alpha.alpha = value; 
		} 
	}

	public static ScorecardDisplay create( int numberOfSets, bool endgame )
	{
		 
		string path = string.Empty;
		// Only the endgame flag changes the prefab; 1, 3 and 5 sets load the same one. Any other
		// count matches no case and no path is chosen.
		switch( endgame ){
		case false:
			switch( numberOfSets ){
			case 1:
				path = "Components/ScorecardFiveSet";
				break;
			case 3:
				path = "Components/ScorecardFiveSet";
				break;
			case 5:
				path = "Components/ScorecardFiveSet";
				break;
			}
			break;
		case true:
			switch( numberOfSets){
			case 1:
				path = "Components/ScorecardEndFiveSet";
				break;
			case 3:
				path = "Components/ScorecardEndFiveSet";
				break;
			case 5:
				path = "Components/ScorecardEndFiveSet";
				break;
			}
			break;
		}
		
		GameObject scorecardPrefab = (GameObject)Resources.Load( path, typeof(GameObject) );
		GameObject scorecardObject = (GameObject) Instantiate( scorecardPrefab );
		ScorecardDisplay scorecard = scorecardObject.GetComponent<ScorecardDisplay>();
		
		// Must be stored before setScore, which reads it to lay out the set columns.
		scorecard.numberOfSets = numberOfSets;
		
		return scorecard;
	}
	
	public virtual void setScore( Participants participants, string gameModeLogoName, string gameType  )
	{
		first.text 		= StringsStore.Get( "scorecardFirstServe" );
		winner.text 	= StringsStore.Get( "scorecardWinners" );
		total.text 		= StringsStore.Get( "scorecardTotalPointsWon" );
		ace.text 		= StringsStore.Get( "scorecardAces" );
		fastest.text 	= StringsStore.Get( "scorecardFastestServe" );
		breakpoints.text = StringsStore.Get( "scorecardBreakPointsConv" );
		
		Score p1Score 		= participants.player1.score;
		Score p2Score 		= participants.player2.score;
		
		ScoreConfig p1Config = participants.player1.scoreConfig;
		ScoreConfig p2Config = participants.player2.scoreConfig;
	
		p1name1.text = participants.player1.config.shortName.ToUpper();
		p2name1.text = participants.player2.config.shortName.ToUpper();
		
		p1name2.text = participants.player1.config.shortName.ToUpper();
		p2name2.text = participants.player2.config.shortName.ToUpper();
		// In points mode the first column shows points won instead of the first set's games.
		if( gameType == "points" ){
			p1set1.text = p1Score.points.ToString();
			p2set1.text = p2Score.points.ToString();
		} 
		else {
			p1set1.text = p1Config.set1.ToString();
			p2set1.text = p2Config.set1.ToString();
		} 
		
		// Sets finished so far, plus one for a set in progress while neither player has won. At
		// one set each with play ongoing this gives 3, so set 3 shows games while sets 4 and 5
		// show a dash.
		int totalSets = p1Score.sets + p2Score.sets;
		if( !( p1Score.won || p2Score.won ) ) totalSets+=1;
		
		// Each set column is blank when the format has fewer sets, shows a dash when not yet
		// reached, and otherwise shows that set's score.
		if( numberOfSets >= 3 ){
			if( totalSets >= 2 ){
				p1set2.text = p1Config.set2.ToString();
				p2set2.text = p2Config.set2.ToString();
			}
			else {
				p1set2.text = "-";
				p2set2.text = "-";
			}
		}
		else {
			p1set2.text = string.Empty;
			p2set2.text = string.Empty;
		}
		
		if( numberOfSets >= 3 ){
			if( totalSets >= 3  ){
				p1set3.text = p1Config.set3.ToString();
				p2set3.text = p2Config.set3.ToString();
			}
			else {
				p1set3.text = "-";
				p2set3.text = "-";
			}
		}
		else {
			p1set3.text = string.Empty;
			p2set3.text = string.Empty;
		}
		
		if( numberOfSets >= 5 ){
			if( totalSets >= 4 ){
				p1set4.text = p1Config.set4.ToString();
				p2set4.text = p2Config.set4.ToString();
			}
			else {
				p1set4.text = "-";
				p2set4.text = "-";
			}
		}
		else {
			p1set4.text = string.Empty;
			p2set4.text = string.Empty;
		}
		
		if( numberOfSets >= 5 ){
			if( totalSets >= 5 ){
				p1set5.text = p1Config.set5.ToString();
				p2set5.text = p2Config.set5.ToString();
			}
			else {
				p1set5.text = "-";
				p2set5.text = "-";
			}
		}
		else {
			p1set5.text = string.Empty;
			p2set5.text = string.Empty;
		}
		
		// First-serve rate as a rounded percentage, or a dash with no first serves, which also
		// avoids dividing by zero. For example, 27 of 36 gives 75 %.
		p1first.text 		= 	p1Config.serve1Total <= 0 ? "-" : (Mathf.Round( 100 * p1Config.serve1In / p1Config.serve1Total ) + " %");
		p1ace.text 			= 	p1Config.aces.ToString();
		// Rounds to one decimal place: 123.456 becomes 1234.56, then 1235, then 123.5 mph.
		p1fastest.text 		= 	(Mathf.Round( (float)p1Score.fastestServe * 10 ) / 10) + " mph";
		p1winner.text 		= 	p1Config.winners.ToString();
		// Points won is this player's serveWon plus the opponent's serveLost.
		p1total.text 		= 	( p1Config.serveWon + p2Config.serveLost).ToString();
		// Both figures come from the opponent's config: breakpointsLost over breakpointsExposed.
		p1breakpoints.text 	= 	p2Config.breakpointsLost + "/" + p2Config.breakpointsExposed;
		
		p2first.text 		= 	p2Config.serve1Total <= 0 ? "-" : (Mathf.Round( 100 * p2Config.serve1In / p2Config.serve1Total )  + " %");
		p2ace.text 			= 	p2Config.aces.ToString();
		p2fastest.text 		= 	(Mathf.Round( (float)p2Score.fastestServe * 10 ) / 10)  + " mph";
		p2winner.text 		= 	p2Config.winners.ToString();
		p2total.text 		= 	( p2Config.serveWon + p1Config.serveLost).ToString();
		p2breakpoints.text 	= 	p1Config.breakpointsLost + "/" + p1Config.breakpointsExposed;
		
		logo.gameMode( gameModeLogoName, true );
		// Logo scale is 0.52 for live, 0.65 for tour and 1 otherwise.
		logo.scale = gameModeLogoName == "live" ? 0.52f : gameModeLogoName == "tour"? 0.65f : 1;
		
		// Live also moves the logo to x = -1.28 and keeps its y and z.
		if( gameModeLogoName == "live" ) {
			float newX = -1.28f;
			Vector3 currentPosition = logo.gameObject.transform.localPosition;
			currentPosition.x = newX;
			logo.gameObject.transform.localPosition = currentPosition;
		}
		
		
	}
	
	public virtual object person{
		
		set {
			// Parents the character under _characterTransform, resets its local position and
			// scale, and sets its AnchorPoint to (0.5, 0), so the character must carry an
			// AnchorPoint. Its AlphaChannel is added if missing and registered with this
			// scorecard's channel.
			MonoBehaviour character = value as MonoBehaviour;
				
			STUtils.AddChild( _characterTransform, character ) ;
			character.transform.localPosition = Vector3.zero;
			character.transform.localScale = Vector3.one;
			character.gameObject.GetComponent<AnchorPoint>().anchor = new Vector2( 0.5f, 0);
			
			_alpha.add( STUtils.AddComponentIfNotAdded( character.gameObject, typeof( AlphaChannel ) ) as AlphaChannel );
		}
		
	}
	
	public virtual void Awake()
	{
		 // Reuses an AlphaChannel already on the object, or else adds one.
		 _alpha = gameObject.GetComponent<AlphaChannel>();
		if( _alpha == null ) _alpha = gameObject.AddComponent<AlphaChannel>();
	}
	
	
}
