// Stand-in for the Unibill plug-in's PurchasableItem: a store item's id, name, type, price (as the inventory lists it) and receipt.
public class PurchasableItem
{
	readonly string id;
	readonly string itemName;
	readonly PurchaseType type;
	internal string storedReceipt;
	internal string price;
	internal string currency;
	internal decimal amount;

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

	public string localizedPriceString
	{
		get { return price; }
	}

	public string isoCurrencySymbol
	{
		get { return currency; }
	}

	public decimal priceInLocalCurrency
	{
		get { return amount; }
	}

	public string receipt
	{
		get { return storedReceipt; }
	}
}
