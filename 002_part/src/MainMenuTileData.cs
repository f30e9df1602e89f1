/*
 * Main menu tile keyed by a string id, optionally carrying a training level or a promo. The id
 * setter casts, so a non-string value throws InvalidCastException.
 */
using System;
[Serializable]
public class MainMenuTileData : TileData 
{
	public string _id;
	public ProgressStore.TrainingLevel trainingLevel;
	public Promo promo;
	public MainMenuTileData(string id)
	{
		this.id = id;
	}
	public MainMenuTileData(string id, ProgressStore.TrainingLevel trainingLevel)
	{
		this.id = id;
		this.trainingLevel = trainingLevel;
	}
	public MainMenuTileData(string id, Promo promo)
	{
		this.id = id;
		this.promo = promo;
	}
	public override object id
	{
		get
		{
			return _id;
		}
		set
		{
			_id = (string)value;
		}
	}
}
