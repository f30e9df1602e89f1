/*
 * Plain container for a match config, a view name, extra data and a start time.
 */
using System;

[Serializable]
public class RestoredMatchData
{
	public MatchConfig match;
	public string oldView;
	public object additionalData;
	public int matchStartTime;
}
