/*
 * A set of boolean event flags for one player. The flags are raised and cleared by name through
 * setEventStatus, raised directly by ballOutOfBounds, and all cleared by reset. Adding a flag
 * means updating the field list, reset and the switch together.
 */
using System;
using UnityEngine;

[Serializable]
public partial class PlayerEvents : MonoBehaviour {
	public bool prepareServe;
	public bool startServe;
	public bool prepareReceiveServe;
	public bool tossBall;
	public bool releaseBall;
	public bool swingRacquet;
	public bool hitBall;
	public bool setRunTargetWaiting;
	public bool setRunTargetHitting;
	public bool resetRunTargetHitting;

	public bool pointWon;
    public bool pointLost;
    public bool pointFinished;
    public bool matchWon;
    public bool matchLost;
    public bool outOfBounds;

	/// <summary>
	/// Clears all sixteen flags; the list must stay in step with the fields.
	/// </summary>
	public virtual void reset() {
		prepareServe = false;
		startServe = false;
		prepareReceiveServe = false;
		tossBall = false;
		releaseBall = false;
		swingRacquet = false;
		hitBall = false;
		setRunTargetWaiting = false;
		setRunTargetHitting = false;
		resetRunTargetHitting = false;
		pointWon = false;
		pointLost = false;
		pointFinished = false;
		matchWon = false;
		matchLost = false;
		outOfBounds = false;
	}

	/// <summary>
	/// Same effect as setEventStatus("outOfBounds", true).
	/// </summary>
	public virtual void ballOutOfBounds() {
		outOfBounds = true;
	}

	/// <summary>
	/// Matching is exact and case-sensitive on the field name, and an unknown name changes nothing.
	/// For example, "hitBall" sets hitBall, while AnimationNames.pointLost ("lost") matches no
	/// case.
	/// </summary>
	public virtual void setEventStatus(String eventName, bool active) {
		switch (eventName) {
		case "prepareServe":
			prepareServe = active;
			break;
		case "startServe":
			startServe = active;
			break;
		case "prepareReceiveServe":
			prepareReceiveServe = active;
			break;
		case "tossBall":
			tossBall = active;
			break;
		case "releaseBall":
			releaseBall = active;
			break;
		case "swingRacquet":
			swingRacquet = active;
			break;
		case "hitBall":
			hitBall = active;
			break;
		case "setRunTargetWaiting":
			setRunTargetWaiting = active;
			break;
		case "setRunTargetHitting":
			setRunTargetHitting = active;
			break;
		case "resetRunTargetHitting":
			resetRunTargetHitting = active;
			break;
		case "pointWon":
			pointWon = active;
			break;
		case "pointLost":
			pointLost = active;
			break;
		case "pointFinished":
			pointFinished = active;
			break;
		case "matchWon":
			matchWon = active;
			break;
		case "matchLost":
			matchLost = active;
			break;
		case "outOfBounds":
			outOfBounds = active;
			break;
		}
	}
}
