/*
 * Serializable result records for a finished match: the base holds forfeit and won flags, and each
 * subclass adds its own mode's data, such as attempt counts, a best flag or tournament result.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FinishBase
{
	public bool forfeit;
	public bool won;
	
	/// <summary>
	/// Clears only the two base flags; subclass fields keep their values.
	/// </summary>
	public virtual void reset()
	{
		forfeit = false;
		won = false;
	}
}

[System.Serializable]
public class FinishBossTraining : FinishBase
{
	public bool isBest;
}

[System.Serializable]
public class FinishComponentWrapper : MonoBehaviour
{
	public FinishBase finish;
}
[System.Serializable]
public class FinishLive : FinishBase
{
}

[System.Serializable]
public class FinishTour : FinishBase
{
	public TournamentResult tourResult;
	public TrophyURL trophy;
}

[System.Serializable]
public class FinishTraining : FinishBase
{
	public int attempts;
	public int maxAttempts;
}
