using System;

/// <summary>
/// The match controller a game view drives: Tennis (matches), Practice (service and level-2
/// timing drills) and BallMachineGame (the other drills). GameViewBase creates one, then calls
/// initialise, loadCourt and, once the messenger reports courtLoaded, loadEngine and start; pause,
/// resume, restart, prepareToHide, handleBackButton and dispose follow the view's life.
/// MatchConfigurator reads the engine and start time to store a running match.
/// An interface: the implementers declare these members themselves as public virtual, and each
/// keeps its own copy of the shared logic.
/// </summary>
public interface TennisGame
{
	/// <summary>
	/// Keeps the match config, sets GameConfig for it and creates the message bus and the court
	/// background creator.
	/// </summary>
	void initialise(MatchConfig matchConfig);

	/// <summary>
	/// Starts building the court; completion is reported through getMessenger().courtLoaded.
	/// </summary>
	void loadCourt();

	/// <summary>
	/// Creates the entities and the systems; needs the court to be loaded.
	/// </summary>
	void loadEngine();

	void start();

	/// <summary>
	/// Continues a stored match: it starts in the paused state.
	/// </summary>
	void restart();

	void pause();

	void resume();

	void prepareToHide();

	void handleBackButton();

	void dispose();

	Engine getEngine();

	MessageBus getMessageBus();

	Messenger getMessenger();

	int getMatchStartTime();

	void setMatchStartTime(int timeStamp);

	/// <summary>
	/// Shows or hides the objects that the drill tip covers. Matches have no tip, so by default
	/// this does nothing; the drill games hide their players and displays until the tip is gone.
	/// </summary>
	void setVisibleObjectsFortip(bool visible)
	{
	}
}
