/*
 * Carries a daily match's leaderboard position out of a total, with its region, start time and
 * provisional flag.
 */
using System;

[Serializable]
public class DailyMatchPosition {
	public string 		id;
	public int			position;
	public int			total;
	public DateTime startTime;
	public string		region;
    public bool         provisional;

	public DailyMatchPosition() {
	}
}
