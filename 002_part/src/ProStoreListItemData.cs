/*
 * Store list entry with purchase details, a display sprite and its listIndex among listLength
 * entries.
 */
using System;
[Serializable]
public class ProStoreListItemData : TileData 
{
	public string purchaseId;
	public bool canPurchase;
	public string price;
	public string name;
	public int listIndex;
	public int listLength;
	public BitmapSprite display;
}
