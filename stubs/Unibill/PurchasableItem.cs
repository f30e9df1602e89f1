// Stand-in for the Unibill plug-in's PurchasableItem: a store item's id, name, type, price strings and receipt.
public class PurchasableItem
{
	readonly string id;
	readonly string itemName;
	readonly PurchaseType type;
	internal string storedReceipt;

	internal PurchasableItem(string id, string name, PurchaseType type)
	{
		this.id = id;
		this.itemName = name;
		this.type = type;
	}

	public string Id
	{
		get { return id; }
	}

	public string name
	{
		get { return itemName; }
	}

	public PurchaseType PurchaseType
	{
		get { return type; }
	}

	// No store answers, so there is no price.
	public string localizedPriceString
	{
		get { return null; }
	}

	public string isoCurrencySymbol
	{
		get { return null; }
	}

	public decimal priceInLocalCurrency
	{
		get { return 0m; }
	}

	public string receipt
	{
		get { return storedReceipt; }
	}
}
