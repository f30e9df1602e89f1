using UnityEngine;

/// <summary>
/// The player's hit input, implemented by UserTouchControl, UserMouseControl and
/// UserKeyboardControl. HitUserSystem asks it whether to toss or swing and which way the shot
/// was swiped; the scorecard detaches it while the game is paused and attaches it again on
/// resume.
/// </summary>
public interface UserControl
{
	/// <summary>
	/// Whether input is currently taken (typed object, as the implementers return it).
	/// </summary>
	object isAttached { get; }

	void attach();

	void detach();

	/// <summary>
	/// Forgets any input gathered so far: called at each new serve and after each hit.
	/// </summary>
	void reset();

	/// <summary>
	/// Told when the ball becomes hittable (ball released on the serve, or run to the ball begun).
	/// </summary>
	void ballIsHittable();

	bool tossBall();

	bool isHit();

	bool wouldHit();

	bool wouldToss();

	/// <summary>
	/// Direction of the last swipe in court terms: x across the court, y positive toward the far
	/// end.
	/// </summary>
	Vector2 swipeDirection();

	void Update();
}
