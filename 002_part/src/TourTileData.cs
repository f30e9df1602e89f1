/*
 * Tour tile data that turns a tour, its draw and any final result into a State. The main
 * constructor evaluates state only if the previous tour is completed or matchId parses to 1 or
 * less; otherwise the tile is Closed. That constructor leaves id null.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class TourTileData : TileData 
{
	[Serializable]
	public enum State
	{
		Closed = 0x0,
		Open = 0x1,
		InProgress = 0x2,
		PresentSynced = 0x3,
		PresentNotSynced = 0x4,
		Future = 0x5,
		Invalid = 0x6
	}
	private string _id;
	public Tour tour;
	public TourDrawStatus drawStatus;
	public TournamentResult result;
	public State state;
	public bool isCompleted;
	public TourTileData(Tour tour, TourDrawStatus drawStatus, TournamentResult tourResult, bool previousTourCompleted)
	{
		this.tour = tour;
		this.drawStatus = drawStatus;
		result = tourResult;
		isCompleted = false;
		if (previousTourCompleted || int.Parse(tour.matchId) <= 1)
		{
			updateState();
		}
		else
		{
			state = State.Closed;
		}
	}
	public TourTileData(string id)
	{
		this.id = id;
	}
	public override void updateState()
	{
		// A result takes priority over the draw. Without one, an unplayed draw is Open, a pending
		// player match is InProgress, and anything else, such as a player already out, is Closed
		// and completed.
		if (result != null)
		{
			if (result.syncRequired)
			{
				state = State.PresentNotSynced;
			}
			else
			{
				state = State.PresentSynced;
			}
			isCompleted = true;
		}
		else if (drawStatus == null || !drawStatus.playedAnyMatch())
		{
			state = State.Open;
		}
		else if (drawStatus.getNextPlayerMatch() != null)
		{
			state = State.InProgress;
		}
		else
		{
			state = State.Closed;
			isCompleted = true;
		}
	}
	public override object id
	{
		get
		{
			return _id;
		}
		set
		{
			_id = (string)value;
		}
	}
}
