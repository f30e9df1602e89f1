using System;

/// <summary>
/// Persistence of purchases and purchase-related settings, as PurchaseManager uses it;
/// PurchaseStoreBase is the base implementation and PurchaseStoreEncryptedDb the one the game creates.
/// </summary>
public interface PurchaseStore
{
	void purchase(string id);
	void remove(string id);
	bool isPurchased(string id);
	object purchaseMade { get; }
	object isFirstPurchaseMade { get; }
	object userSegment { get; }
	void saveUserSegment(string segment);
	double retrieveSetting(string id);
	void storeSetting(string id, double value);
	void resetAllPurchases();
}
