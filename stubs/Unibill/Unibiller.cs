// Stand-in for the Unibill in-app purchase plug-in's Unibiller: the items and prices of the inventory (Resources "unibillInventory"); billing always answers unpaid (purchases fail, restores find nothing); only a test may complete a purchase.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using Unibill;

public static class Unibiller
{
	static readonly List<PurchasableItem> items = new List<PurchasableItem>();
	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
#pragma warning disable 0067, 0414 // never raised: without a store no purchase is cancelled or refunded
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseRefunded;
#pragma warning restore 0067, 0414

	// Forgets the items, purchases and handlers (called by StandInState.Reset).
	internal static void Reset()
	{
		items.Clear();
		purchaseCounts.Clear();
		onBillerReady = null;
		onTransactionsRestored = null;
		onPurchaseCancelled = null;
		onPurchaseFailed = null;
		onPurchaseCompleteEvent = null;
		onPurchaseRefunded = null;
	}

	// The inventory's items first: {"<store id>": {"name", "localizedPriceString", "isoCurrencySymbol", "priceInLocalCurrency"}, ...}.
	public static void Initialise(List<PurchasableItem> runtimeProducts)
	{
		UnityEngine.TextAsset inventory = UnityEngine.Resources.Load("unibillInventory", typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
		if (inventory != null)
			foreach (JsonProperty entry in JsonDocument.Parse(Encoding.UTF8.GetString(inventory.data)).RootElement.EnumerateObject())
			{
				PurchasableItem item = new PurchasableItem(entry.Name, entry.Value.GetProperty("name").GetString(), PurchaseType.NonConsumable);
				item.price = entry.Value.GetProperty("localizedPriceString").GetString();
				item.currency = entry.Value.GetProperty("isoCurrencySymbol").GetString();
				item.amount = decimal.Parse(entry.Value.GetProperty("priceInLocalCurrency").GetString(), CultureInfo.InvariantCulture);
				if (GetPurchasableItemById(item.Id) == null)
					items.Add(item);
			}
		if (runtimeProducts != null)
			foreach (PurchasableItem item in runtimeProducts)
				if (item != null && GetPurchasableItemById(item.Id) == null)
					items.Add(item);
		Console.WriteLine("Unibill: ready, " + items.Count + " items, billing unavailable (every purchase fails)");
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById(string unibillPurchasableId)
	{
		foreach (PurchasableItem item in items)
			if (item.Id == unibillPurchasableId)
				return item;
		return null;
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return item != null && purchaseCounts.TryGetValue(item.Id, out count) ? count : 0;
	}

	// Billing is unpaid: the purchase fails at once and nothing is charged or unlocked.
	public static void initiatePurchase(PurchasableItem purchasable, string developerPayload = "")
	{
		Console.WriteLine("Unibill: purchase of " + (purchasable != null ? purchasable.Id : "(null)") + " failed (billing unavailable)");
		if (onPurchaseFailed != null)
			onPurchaseFailed(purchasable);
	}

	// The restore succeeds and finds no transaction.
	public static void restoreTransactions()
	{
		Console.WriteLine("Unibill: restore finished, no transactions");
		if (onTransactionsRestored != null)
			onTransactionsRestored(true);
	}

	public static void clearTransactions()
	{
		purchaseCounts.Clear();
	}

	// Test-only (not Unibill API): completes a purchase of the item with this id as the store would,
	// adding the item if the store does not list it. Nothing in the game, start program or settings calls it.
	public static void CompletePurchaseForTest(string id)
	{
		PurchasableItem item = GetPurchasableItemById(id);
		if (item == null)
		{
			item = new PurchasableItem(id, id, PurchaseType.NonConsumable);
			items.Add(item);
		}
		int count;
		purchaseCounts.TryGetValue(id, out count);
		purchaseCounts[id] = count + 1;
		item.storedReceipt = "test-receipt-" + id;
		if (onPurchaseCompleteEvent != null)
			onPurchaseCompleteEvent(new PurchaseEvent(item, item.storedReceipt));
	}
}
