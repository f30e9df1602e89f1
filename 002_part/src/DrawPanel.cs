/*
 * Shows a tournament draw round by round in a CenteredList, with buttons to play, save, forfeit
 * and browse rounds. create instantiates the prefab and stores the draw status and tour. Start
 * puts that round's points and set count into the intro text, fills the list and wires the
 * buttons. It then unhooks round navigation again, so browsing stays off until
 * scrollToPlayerPosition has scrolled to the player's entry. Play, save and forfeit only dispatch
 * signals. Play unhooks every button first, so it cannot dispatch twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class DrawPanel : MonoBehaviour 
{
	public Signal0 		startMatch;
	public Signal0 		saveMatch;
	public Signal0 		forfeitTour;
	
	public tk2dUIItem 	saveButton;
	public tk2dUIItem 	forfeitButton;
	public tk2dUIItem 	play;
	public tk2dUIItem 	nextRound;
	public tk2dUIItem 	prevRound;
	
	public tk2dTextMesh weekText;
	public tk2dTextMesh roundName;
	public tk2dTextMesh roundIntro;
	public tk2dTextMesh points;
	
	public GameObject 	scrollerGameObject;
	
	TourDrawStatus 		drawStatus;
	Tour				tour;
	CenteredList	 	drawScroller;
	TourProgress.Round	currentRound;	
	int					playerPosition;
	int[] 				roundPositions;
	
	public DrawPanel()
	{
		startMatch 		= new Signal0();
		saveMatch 		= new Signal0();
		forfeitTour 	= new Signal0();
		// Seven slots, one per round index, hold the scroll position last left on each round.
		roundPositions	= new int[7];
	}
	
	
	public static DrawPanel create(TourDrawStatus drawStatus,Tour tour)
	{
		DrawPanel panel=null;
		panel=(DrawPanel)STUtils.createObject("Components/DrawPanel", typeof(DrawPanel));
		
		panel.tour 			= tour;
		panel.drawStatus 	= drawStatus;
		
		return panel;
	}
	
	public virtual void Start ()
	{
		currentRound 			= drawStatus.currentRound;
		
		int points 				= 0;
		// Rounds R5 and R6 both award the winner points. Any round not listed leaves points at 0.
		switch(currentRound)
		{
			case TourProgress.Round.R1 :
				points = tour.points.round;
				break;
			case TourProgress.Round.R2 :
				points = tour.points.round2;
				break;
			case TourProgress.Round.R3 :
				points = tour.points.quarterFinal;
				break;
			case TourProgress.Round.R4 :
				points = tour.points.semiFinal;
				break;
			case TourProgress.Round.R5 :
			case TourProgress.Round.R6 :
				points = tour.points.winner;
				break;
		}
		
		this.roundIntro.text 	= TourProgress.roundIntro(currentRound).Replace("#points",points.ToString()).Replace("#sets",tour.numberOfSets.ToString());
		
		drawScroller			= new CenteredList(scrollerGameObject);
		setMenuData();
		enableButtons();
		disableNavigation();
	}
	
	void setMenuData()
	{
		// Rounds are indexed by the enum value. A null or empty round returns early and leaves the
		// list showing the previous round.
		List< DrawNode >node = drawStatus.rounds[ (int)currentRound ];
		
		if( node == null || node.Count == 0)
			return ;
		
		List< DrawPanelItemData > items = new List<DrawPanelItemData>(node.Count/2);
		this.roundName.text = TourProgress.roundTitle(currentRound);
		
		int end;
		int start;
		
		// The first four rounds show only the player's half of the draw, grouped four entries per
		// list item. Each half must therefore hold a multiple of four entries.
		if( ( int )currentRound >= 0 &&  ( int )currentRound <= 3)
		{
			int z;
			int i ;// this is same as start
			if(drawStatus.isPlayerInUpperHalf)
			{
					z = 0;
					i = 0;
					end      = node.Count/2;
			}else
			{
				
				   	z = node.Count/2;
				    i = node.Count/2;// this is same as start
				    end      			 = node.Count;
			}
			start = z ;
			for (i = start ; i < end; i += 4)
			{
				items.Add(	new DrawPanelItemData(
								node[i],
								node[i+1],
								node[i+2],
								node[i+3]
							)
				);
				// The index is relative to the half. Example: 32 entries with the player in the
				// lower half give start 16 and items at 16, 20, 24 and 28. A player in entries 24
				// to 27 gets playerPosition (24 - 16) / 4 = 2.
				if(node[ i].player.isYou || node[ i + 1 ].player.isYou || node[ i + 2 ].player.isYou || node[ i+3 ].player.isYou)
					playerPosition = (i - z)/4;
			}
		}
		else
		{
			// Later rounds show only the pair containing the player, so the list normally has one
			// item and playerPosition is that item's index in the list.
			int i = 0;
			
			for (i = 0 ; i < node.Count ; i += 2)
				if (node[i].player.isYou || node[ i + 1 ].player.isYou )
				{
					items.Add(	new DrawPanelItemData(
									node[ i ],
									node[ i + 1]
								)
					);
					playerPosition = items.Count - 1;
				}				
		} 
		drawScroller.setData(items.ToArray());
		// The list starts at the top. scrollToPlayerPosition or the round buttons move it to
		// playerPosition afterwards.
		drawScroller.scrollToIndexInstantly(0);
	}
	
	public virtual IEnumerator scrollToPlayerPosition()
	{
		// The 0.2 second wait gives the list time to finish setting its data before scrolling.
		yield return new WaitForSeconds(0.2f);//make sure you set data completely
		yield return StartCoroutine( drawScroller.scrollToIndex(playerPosition) );
		enableNavigation();
	}
	
	void enableButtons()
	{
		this.saveButton.OnClick			+= 	onSaveButtonClick;
		this.forfeitButton.OnClick 		+= 	onForfeitButtonClick;
		this.play.OnClick				+= 	onPlayButtonClick;
		this.nextRound.OnClick			+= 	onNextRoundClicked;
		this.prevRound.OnClick			+= 	onPrevRoundClicked;
	}
	
	void disableButtons()
	{
		this.saveButton.OnClick			-= 	onSaveButtonClick;
		this.forfeitButton.OnClick 		-= 	onForfeitButtonClick;
		this.play.OnClick 				-= 	onPlayButtonClick;
		this.nextRound.OnClick 			-= 	onNextRoundClicked;
		this.prevRound.OnClick 			-= 	onPrevRoundClicked;
	}

	void enableNavigation()
	{
		this.nextRound.OnClick			+= 	onNextRoundClicked;
		this.prevRound.OnClick			+= 	onPrevRoundClicked;
	}
	
	void disableNavigation()
	{
		this.nextRound.OnClick			-= 	onNextRoundClicked;
		this.prevRound.OnClick			-= 	onPrevRoundClicked;
	}
	
	public virtual void onSaveButtonClick()
	{
		saveMatch.dispatch();		
	}
	
	public virtual void onForfeitButtonClick()
	{
		forfeitTour.dispatch();
	}
	
	public virtual void onPlayButtonClick()
	{
		disableButtons();
		startMatch.dispatch();
	}
	
	public virtual void onNextRoundClicked()
	{
		// Browsing forward stops at the round the draw has reached. If the newly shown round has
		// no entry for the player, playerPosition keeps its previous value.
		if (currentRound + 1 <= drawStatus.currentRound )  
		{	
			roundPositions[(int)currentRound] = drawScroller.currentPosition;
			currentRound = (TourProgress.Round)((int)currentRound + 1);
			setMenuData();
			drawScroller.scrollToIndexInstantly(playerPosition);
		}
	}
	
	public virtual void onPrevRoundClicked()
	{
		// Browsing back needs an earlier round that has entries.
		if(currentRound - 1 >= 0 && drawStatus.rounds[ (int)currentRound -1 ].Count > 0)
		{	
			roundPositions[(int)currentRound] = drawScroller.currentPosition;
			currentRound = (TourProgress.Round)((int)currentRound - 1);
			setMenuData();
			drawScroller.scrollToIndexInstantly(playerPosition);
		}
	}
}
