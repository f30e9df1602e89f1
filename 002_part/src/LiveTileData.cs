/*
 * Tile data for a live event that turns the event and the player's result for it into a display
 * State. Assigning event or eventResult, or calling resetData, reruns updateState, so state
 * follows the latest pair. The parameterless constructor skips this and leaves state at Closed.
 */
using System;
[Serializable]
public class LiveTileData : TileData 
{
	[Serializable]
	public enum State
	{
		Closed = 0x0,
		PastCondensedTile = 0x1,
		PastSynced = 0x2,
		PastNotSynced = 0x3,
		PresentSynced = 0x4,
		PresentNotSynced = 0x5,
		Open = 0x6,
		Future = 0x7,
		LevelOpen = 0x8,
		LevelLost = 0x9,
		Offline = 0xa
	}
	private LiveEvent _event;
	private LiveEventResult _eventResult;
	public int numberOfPastCheckedEvents;
	public State state;
	public int count;
	public LiveTileData()
	{
	}
	public LiveTileData(int numberOfPastCheckedEvents)
	{
		this.numberOfPastCheckedEvents = numberOfPastCheckedEvents;
		resetData(null, null);
	}
	public LiveTileData(LiveEvent @event, LiveEventResult eventResult)
	{
		resetData(@event, eventResult);
	}
	public virtual LiveEvent @event
	{
		get
		{
			return _event;
		}
		set
		{
			_event = value;
			updateState();
		}
	}
	public virtual LiveEventResult eventResult
	{
		get
		{
			return _eventResult;
		}
		set
		{
			_eventResult = value;
			updateState();
		}
	}
	public virtual void resetData(LiveEvent @event, LiveEventResult eventResult)
	{
		_event = @event;
		_eventResult = eventResult;
		updateState();
	}
	public override void updateState()
	{
		uint now = timestamp.now();
		if (@event == null && eventResult == null)
		{
			state = State.PastCondensedTile;
			return;
		}
		// Daily and token events go by the clock: past endTime, inside the inclusive startTime to
		// endTime window, or not yet started (Future).
		if (@event.isDaily || @event.isToken)
		{
			if ((long)(int)now > (long)@event.endTime)
			{
				if (eventResult == null)
				{
					state = State.Closed;
					return;
				}
				// A result that fits none of these branches leaves state at its previous value.
				if (eventResult.state == "final")
				{
					state = State.PastSynced;
				}
				else if (eventResult.isInProgress)
				{
					state = State.PastNotSynced;
				}
			}
			else if ((long)(int)now >= (long)@event.startTime && (long)(int)now <= (long)@event.endTime)
			{
				if (eventResult == null)
				{
					state = State.Open;
				}
				else if (eventResult.syncRequired)
				{
					state = State.PresentNotSynced;
				}
				else if (eventResult.isInProgress)
				{
					state = State.PresentSynced;
				}
			}
			else
			{
				state = State.Future;
			}
			return;
		}
		// Other events are single levels: no result means LevelOpen; an unsynced result is
		// PresentNotSynced when lost and PastNotSynced when won; a synced one is LevelLost or
		// PastSynced.
		if (eventResult == null)
		{
			state = State.LevelOpen;
			return;
		}
		if (eventResult.syncRequired)
		{
			if (!eventResult.hasWon)
			{
				state = State.PresentNotSynced;
			}
			else
			{
				state = State.PastNotSynced;
			}
		}
		else if (!eventResult.hasWon)
		{
			state = State.LevelLost;
		}
		else
		{
			state = State.PastSynced;
		}
	}
	/// <summary>
	/// Falls back to a fixed id when no event is set, which is how a tile built from
	/// numberOfPastCheckedEvents starts; the setter ignores its value.
	/// </summary>
	public override object id
	{
		get
		{
			if (@event == null)
			{
				return "PastCondensedTile";
			}
			return @event.matchId;
		}
		set
		{
		}
	}
}
