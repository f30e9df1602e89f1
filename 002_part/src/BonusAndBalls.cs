/*
 * Pairs a bonus-visibility flag with a ball count, built either from explicit values or from the
 * showBonus and numBalls columns of a DataRow.
 */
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

	public BonusAndBalls rowToEntity( System.Data.DataRow row ) {
		showBonus	= (bool)row["showBonus"];
		numBalls	= (int)row["numBalls"];

		return this;
	}

}
