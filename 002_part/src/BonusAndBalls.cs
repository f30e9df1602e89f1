using System;

[Serializable]
public class BonusAndBalls {
	public bool		showBonus;
	public int		numBalls;

	public BonusAndBalls( bool showBonus, int numBalls ) {
		this.showBonus	= showBonus;
		this.numBalls	= numBalls;
	}

// SQL
	public BonusAndBalls( System.Data.DataRow row ) {
		rowToEntity( row );
	}

	/// <summary>
	/// Casts rather than converts, so each column must already hold exactly bool or int, or the
	/// cast throws.
	/// </summary>
	public BonusAndBalls rowToEntity( System.Data.DataRow row ) {
		// showBonus is read from the "matchId" column, not a column of its own name.
		showBonus	= (bool)row["matchId"];
		numBalls	= (int)row["numBalls"];

		return this;
	}

}
