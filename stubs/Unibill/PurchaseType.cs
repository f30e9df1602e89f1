// Stand-in for the Unibill plug-in's PurchaseType: the kinds of store item.
public enum PurchaseType
{
	NonConsumable
}
