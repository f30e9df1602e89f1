/*
 * Holds a daily challenge's schedule, text, venue id, set count and both player configurations,
 * read from a DataRow.
 */
using System;
using System.Data;

[Serializable]
public class DailyMatchChallenge {
	public int				id;
    public string           theme;
	public string           title;
	public string           description;
	public DateTime			startTime;
	public DateTime			endTime;
	public string			venueId;
	public int				numberOfSets;
    public PlayerConfig     player;
    public PlayerConfig     opponent;

	public DailyMatchChallenge() {
	}

	// SQL
	public DailyMatchChallenge( System.Data.DataRow row ) {
		rowToEntity( row );
	}

	public DailyMatchChallenge rowToEntity( System.Data.DataRow row ) {
		id			= (int)row["id"];
		theme		= (string)row["theme"];
		title		= (string)row["title"];
		description	= (string)row["description"];
		startTime	= (DateTime)row["startTime"];
		endTime		= (DateTime)row["endTime"];
		venueId		= (string)row["venueId"];
		numberOfSets = (int)row["numberOfSets"];
		// The player and opponent columns must already hold PlayerConfig objects; the cast does
		// not parse stored text, so any other column type throws InvalidCastException.
		player		= (PlayerConfig)row["player"];
		opponent = (PlayerConfig)row["opponent"];

		return this;
	}
}
