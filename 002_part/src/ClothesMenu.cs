using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clothes shop: a CenteredList of clothe tiles for the player's gender and the player's
/// character. A tile tries its kit on the character, buys it through the purchase store, or, once
/// bought, puts it on the avatar.
/// </summary>
[Serializable]
public class ClothesMenu : ViewContainer
{
	private CenteredList menu;
	private List<ClotheTileData> _menuItems;
	private CharacterModel character;
	public GameObject scroller;
	public Transform characterTransform;
	public tk2dUIItem restorePurchasesButton;

	public override void prepare()
	{
		base.prepare();
		// Opened with no store manager, the app is initialised first so the stores below exist.
		if (app.storeManager == null)
		{
			app.init();
		}
		STAvatar avatar = app.storeManager.accountStore.retrievePlayerAvatar();
		CharacterModel.modelCreated.add(characterLoaded);
		CharacterModel.createAsync((CommonPlayerConfig)avatar, CharacterModel.model3);

		menu = new CenteredList(scroller);
		menu.setData(menuItems.ToArray());
		// A bought tile shows itself unselected, so the avatar's kit is marked in use once the tiles exist.
		for (int i = 0; i < menu.itemRenderers.Count; i++)
		{
			ClotheItemRenderer itemRenderer = (ClotheItemRenderer)menu.itemRenderers[i];
			if (itemRenderer.tileData._id.Equals(avatar.clothes))
			{
				itemRenderer.selectItem();
			}
		}

		restorePurchasesButton = (tk2dUIItem)STUtils.FindComponentIfObjectNotNull("RestorePurchasesButton", typeof(tk2dUIItem));
	}

	private void characterLoaded(CharacterModel character)
	{
		CharacterModel.modelCreated.remove(characterLoaded);
		this.character = character;
		STUtils.AddChild(characterTransform, character);
		character.transform.localPosition = Vector3.zero;
		character.transform.localScale = Vector3.one;
	}

	public override void start()
	{
		base.start();
		// Each tile's handlers are added here and removed in stop, so start and stop must stay paired.
		for (int i = 0; i < menu.itemRenderers.Count; i++)
		{
			ClotheItemRenderer itemRenderer = (ClotheItemRenderer)menu.itemRenderers[i];
			itemRenderer.tryOn.add(tryOnClothe);
			itemRenderer.buy.add(buyClothe);
			itemRenderer.select.add(selectClothe);
		}
		if (restorePurchasesButton)
		{
			restorePurchasesButton.OnClick += onRestorePurchasesButtonPress;
		}
	}

	public override void stop()
	{
		for (int i = 0; i < menu.itemRenderers.Count; i++)
		{
			ClotheItemRenderer itemRenderer = (ClotheItemRenderer)menu.itemRenderers[i];
			itemRenderer.tryOn.remove(tryOnClothe);
			itemRenderer.buy.remove(buyClothe);
			itemRenderer.select.remove(selectClothe);
		}
		if (restorePurchasesButton)
		{
			restorePurchasesButton.OnClick -= onRestorePurchasesButtonPress;
		}
		base.stop();
	}

	public override void dispose()
	{
		if (menu != null)
		{
			menu.dispose();
			menu = null;
		}
		if (_menuItems != null)
		{
			_menuItems.Clear();
			_menuItems = null;
		}
		base.dispose();
	}

	public override void handleBackButton()
	{
		app.popView();
	}

	/// <summary>
	/// Built once and cached, ordered by the clothes' position; dispose clears it, so a replaced view
	/// re-reads the clothes and purchases.
	/// </summary>
	public virtual List<ClotheTileData> menuItems
	{
		get
		{
			if (_menuItems == null)
			{
				_menuItems = new List<ClotheTileData>();
				List<Clothes> clothes = app.storeManager.configStore.retrieveAllClothes();
				STAvatar avatar = app.storeManager.accountStore.retrievePlayerAvatar();
				for (int i = 0; i < clothes.Count; i++)
				{
					ClotheTileData data = new ClotheTileData(clothes[i]);
					// The avatar's kit counts as bought even when no purchase is recorded for it.
					if (data._id.Equals(avatar.clothes))
					{
						data.bought = true;
					}
					else if (app.storeManager.purchaseStore.isPurchased(data._id))
					{
						data.bought = true;
					}
					_menuItems.Add(data);
				}
				_menuItems.Sort((a, b) => a.position.CompareTo(b.position));
			}
			return _menuItems;
		}
	}

	private void tryOnClothe(ClotheTileData data)
	{
		if (character != null)
		{
			character.shirtColor = data.primaryColor;
			character.shortsColor = data.secondaryColor;
		}
	}

	/// <summary>
	/// The tile listens for the result itself and turns to select mode on success; the menu only
	/// reports failures.
	/// </summary>
	private void buyClothe(ClotheTileData data)
	{
		app.storeManager.purchaseStore.onItemPurchased.add(onClothePurchaseCallBack);
		app.storeManager.purchaseStore.purchaseItem((string)data.id);
	}

	private void onClothePurchaseCallBack(PurchaseManager.PurchaseState status, string IapId)
	{
		// One-shot listener, removed before handling so each purchase gets one callback.
		app.storeManager.purchaseStore.onItemPurchased.remove(onClothePurchaseCallBack);
		if (status == PurchaseManager.PurchaseState.Failed)
		{
			app.messagePopup.show(StringsStore.Get("iapFailedError"));
		}
		else if (status == PurchaseManager.PurchaseState.Item_Not_Found)
		{
			app.messagePopup.show(StringsStore.Get("iapItemNotFoundError"));
		}
		else if (status == PurchaseManager.PurchaseState.Error)
		{
			app.messagePopup.show(StringsStore.Get("iapInternalError"));
		}
		else if (status == PurchaseManager.PurchaseState.Item_already_purchased)
		{
			app.messagePopup.show(StringsStore.Get("restorePurchasedItemOnBuyPressed"));
		}
	}

	/// <summary>
	/// Puts the tile's kit on the avatar and marks it in use; the tile in use before is unmarked.
	/// </summary>
	private void selectClothe(ClotheItemRenderer renderer)
	{
		ClotheTileData data = renderer.tileData;
		if (data.inUse)
		{
			return;
		}
		for (int i = 0; i < menu.itemRenderers.Count; i++)
		{
			ClotheItemRenderer other = (ClotheItemRenderer)menu.itemRenderers[i];
			if (other.tileData.inUse)
			{
				other.unselectItem();
			}
		}
		renderer.selectItem();

		STAvatar avatar = app.storeManager.accountStore.retrievePlayerAvatar();
		avatar.clothes = (string)data.id;
		// Marked for sync before saving and posting, so a failed post can be retried later.
		avatar.syncRequired = true;
		app.storeManager.accountStore.savePlayerAvatar(avatar);
		app.storeManager.avatarService.postAvatar(avatar);
		tryOnClothe(data);
	}

	private void onPurchasesRestoredCallBack(bool success)
	{
		app.storeManager.purchaseStore.onPurchasesRestored.remove(onPurchasesRestoredCallBack);
		if (success)
		{
			// The view is rebuilt with the same data, so the tiles are re-read with the restored purchases.
			app.replaceView("ClothesMenu", app.getCurrentViewData());
		}
		else
		{
			app.messagePopup.show(StringsStore.Get("iapPurchasesNotRestored"));
		}
	}

	public virtual void onRestorePurchasesButtonPress()
	{
		app.storeManager.purchaseStore.onPurchasesRestored.add(onPurchasesRestoredCallBack);
		app.storeManager.purchaseStore.restorePurchases("clothes");
	}
}
