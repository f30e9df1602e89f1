// Stand-in for the Unibill plug-in's PurchaseEvent: the item bought and its receipt (raised only by a test's CompletePurchaseForTest).
public class PurchaseEvent
{
	readonly PurchasableItem item;
	readonly string receipt;

	internal PurchaseEvent(PurchasableItem item, string receipt)
	{
		this.item = item;
		this.receipt = receipt;
	}

	public PurchasableItem PurchasedItem
	{
		get { return item; }
	}

	public string Receipt
	{
		get { return receipt; }
	}
}
