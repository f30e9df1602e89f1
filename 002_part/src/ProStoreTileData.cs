/*
 * Store tile whose purchase id, availability, price text and banner flag are all fixed by its one
 * constructor.
 */
using System;
[Serializable]
public class ProStoreTileData : TileData 
{
	public string purchaseId;
	public bool canPurchase;
	public string price;
	public bool showBanner;
	public ProStoreTileData(string purchaseId, bool canPurchase, string price, bool showBanner)
	{
		this.purchaseId = purchaseId;
		this.canPurchase = canPurchase;
		this.price = price;
		this.showBanner = showBanner;
	}
}
