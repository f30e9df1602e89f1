/*
 * Shows a scrollable shoe shop. prepare builds a CenteredList from the Scroller object, fills it
 * with ShoeTileData from the config store, and keeps the ShoeDisplayPanel showing the centered
 * item. The buy button either puts an owned shoe on the player's avatar or starts an in-app
 * purchase, whose result arrives in onShoePurchaseCallBack. inUseData tracks the tile marked as
 * worn. The last selected scroll position is saved in the settings store and restored on the next
 * prepare. A successful restore of purchases reloads the whole view.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Hash = Boo.Lang.Hash;

[Serializable]
public class ShoesMenu : ViewContainer
{
    CenteredList menu;
    /// <summary>
    /// Built lazily by the menuItems property and cleared in dispose.
    /// </summary>
    List<ShoeTileData> _menuItems;
    ShoeDisplayPanel display;
    /// <summary>
    /// Tile of the shoe currently worn; selectShoe clears its inUse flag before marking the newly
    /// chosen tile.
    /// </summary>
    ShoeTileData inUseData;

    public tk2dUIItem restorePurchasesButton;

    public override void prepare()
    {
        base.prepare();

        // Calls app.init if the store manager has not been set up yet, since everything below
        // reads from it.
        if (app.storeManager == null) app.init();

        menu = new CenteredList(GameObject.Find("Scroller"));
        display = ShoeDisplayPanel.FindObjectOfType<ShoeDisplayPanel>();

        setMenuData();

        // Shows the centered item's details at once; start sets them again after subscribing to
        // scroll changes.
        display.setData((ShoeTileData)menu.currentItem.getData());
        display.buyButton.OnClick += shoeButtonClicked;

        // The restore button may be absent, so start and stop check the reference before
        // subscribing or unsubscribing.
        restorePurchasesButton = (tk2dUIItem)STUtils.FindComponentIfObjectNotNull("RestorePurchasesButton", typeof(tk2dUIItem));
    }

    public override void start()
    {
        base.start();

        menu.itemRendererChanged.add(displayShoeInfo);
        display.setData((ShoeTileData)menu.currentItem.getData());

        if (restorePurchasesButton) restorePurchasesButton.OnClick += onRestorePurchasesButtonPress;
    }

    public override void stop()
    {
        menu.itemRendererChanged.remove(displayShoeInfo);
        display.buyButton.OnClick -= shoeButtonClicked;
        if (restorePurchasesButton) restorePurchasesButton.OnClick -= onRestorePurchasesButtonPress;
        base.stop();
    }

    public virtual void displayShoeInfo(ShoeItemRenderer oldRenderer, ShoeItemRenderer newRenderer)
    {
        ShoeTileData data = (ShoeTileData)newRenderer.getData();
        display.setData(data);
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

    void onPurchasesRestoredCallBack(bool success)
    {
        // Detaches itself first, so each restore request is handled once.
        app.storeManager.purchaseStore.onPurchasesRestored.remove(onPurchasesRestoredCallBack);
        if (success)
        {
            // Replaces this view with a fresh copy using the same view data, so the tiles are
            // rebuilt with the restored ownership.
            app.replaceView("ShoesMenu", app.getCurrentViewData());
        }
        else
        {
            setErrorPopupBgElements();
            App.Instance().messagePopup.show(StringsStore.Get("iapPurchasesNotRestored"));
        }
    }

    public virtual void onRestorePurchasesButtonPress()
    {
        app.storeManager.purchaseStore.onPurchasesRestored.add(onPurchasesRestoredCallBack);
        app.storeManager.purchaseStore.restorePurchases("shoes");
    }

    public virtual List<ShoeTileData> menuItems
    {
        get
        {
            // Built once per view. female chooses between the female and male reaction-time and
            // running-speed values for each shoe.
            if (_menuItems == null)
            {
                _menuItems = new List<ShoeTileData>();

                List<Shoe> shoes = app.storeManager.configStore.retrieveAllShoes();
                bool female = app.storeManager.accountStore.playerAccount.female;

                STAvatar myavatar = App.Instance().storeManager.accountStore.retrievePlayerAvatar();

                for (int i = 0; i < shoes.Count; i++)
                {
                    Shoe shoe = shoes[i];

                    _menuItems.Add(new ShoeTileData(shoe.id,
                        shoe.color1, shoe.color2, false, 2.69f,
                        Shoes.getDisplayNameFromShoeId(shoe.id),
                        female ? shoe.displayReactionTimeFemale : shoe.displayReactionTimeMale,
                        female ? shoe.displayRunningSpeedFemale : shoe.displayRunningSpeedMale,
                        Shoes.getDisplayDescriptionFromShoeId(shoe.id)));

                    // Exactly one tile is added per shoe, so index i matches the tile just added.
                    // The shoe on the saved avatar is marked as bought and in use. Any other shoe
                    // is marked bought only if the purchase store reports it purchased.
                    if (_menuItems[i]._id.Equals(myavatar.shoes))
                    {
                        _menuItems[i].bought = true;
                        _menuItems[i].inUse = true;
                        inUseData = _menuItems[i];
                    }
                    else if (App.Instance().storeManager.purchaseStore.isPurchased(shoe.id))
                    {
                        _menuItems[i].bought = true;
                    }
                }
            }
            return _menuItems;
        }
    }

    void setMenuData()
    {
        if (app.storeManager == null) app.init();
        // selectShoe stores this value as a double; it is cast back to int here.
        int lastPosition = (int)app.storeManager.settingsStore.retrieve("shoesMenuPosition");
        menu.setData(menuItems.ToArray());

        // Values of zero or below, and values at or past the end, are ignored. For example, a
        // saved 7 with 5 shoes leaves the list where setData put it.
        if (lastPosition > 0 && lastPosition < menuItems.Count)
            menu.autoScrollToIndex(lastPosition);
    }

    void selectShoe(ShoeTileData data)
    {
        STAvatar avatar = App.Instance().storeManager.accountStore.retrievePlayerAvatar();
        // Updates the avatar's shoe, flags it for sync, saves it locally and posts it to the
        // avatar service. The scroll position is saved too, so the menu reopens on this shoe.
        avatar.shoes = (string)data.id;
        avatar.syncRequired = true;
        app.storeManager.settingsStore.store("shoesMenuPosition", (double)menu.currentPosition);
        app.storeManager.accountStore.savePlayerAvatar(avatar);
        app.storeManager.avatarService.postAvatar(avatar);
        if (inUseData != null) inUseData.inUse = false; // deactivate in use state prev shoe
        // Gives the buy button its in-use look and disables its push-down effect;
        // shoeButtonClicked then ignores taps on this tile.
        display.buyButtonGraphic.SetSprite("170_inuse");
        display.buyButtonPushDownComponent.SetEnable(false);
        display.buttonLabel.text = StringsStore.Get("inUse");
        data.inUse = true; // activate in use state new shoe
        inUseData = data;
    }

    void setErrorPopupBgElements()
    {
    }

    void onShoePurchaseCallBack(PurchaseManager.PurchaseState status, string IapId)
    {
        // Detaches first, so one purchase result is handled once.
        app.storeManager.purchaseStore.onItemPurchased.remove(onShoePurchaseCallBack);
        if (status == PurchaseManager.PurchaseState.Success)
        {
            // The bought flag goes to whichever tile is centered when the result arrives.
            ShoeTileData data = (ShoeTileData)menu.currentItem.getData();
            data.bought = true;
            (menu.currentItem as ShoeItemRenderer).clearPrice();
            // The green button with the select label means a second tap will go through
            // selectShoe.
            display.buyButtonGraphic.SetSprite("button_green_big_up");
            display.buyButtonPushDownComponent.SetEnable(true);
            display.buttonLabel.text = StringsStore.Get("fcSelectButton");
            FlurryManager.logEvent("IAP_shoes_confirmed", new Hash { { "Item", IapId } });
            // Expects the current view data to be a Hashtable that holds a gaMode string.
            Hashtable viewData = app.getCurrentViewData() as Hashtable;
            GAManager.logPurchase((string)viewData["gaMode"], "Shoes", (string)IapId);
        }
        else
        {
            setErrorPopupBgElements();
            // Each failure state shows its own localized message. A cancel only logs an event and
            // shows nothing.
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
            else if (status == PurchaseManager.PurchaseState.Cancelled)
            {
                FlurryManager.logEvent("IAP_shoes_cancelled", new Hash { { "Item", IapId } });
            }
        }
    }

    void shoeButtonClicked()
    {
        ShoeTileData data = (ShoeTileData)menu.currentItem.getData();

        // Tapping the worn shoe does nothing, tapping an owned shoe selects it, and tapping any
        // other shoe starts a purchase.
        if (data.bought && data.inUse) return;

        if (data.bought)
        {
            selectShoe(data);
        }
        else
        {
            Hashtable iapHashTable = app.getCurrentViewData() as Hashtable;
            // Logs the tap with the game mode, the days since the stored install date and the
            // minutes in the current session.
            FlurryManager.logEvent("IAP_tapped", new Hash {
                { "Game Mode", iapHashTable["Game Mode"] },
                { "Days since install", timestamp.daysElapsedSince((uint)app.storeManager.settingsStore.retrieve("installDate")) },
                { "Minutes in session", FlurryManager.getMinutesInSession() }
            });

            // The callback is attached before purchaseItem, so a result dispatched during that
            // call still reaches it.
            app.storeManager.purchaseStore.onItemPurchased.add(onShoePurchaseCallBack);
            app.storeManager.purchaseStore.purchaseItem((string)data.id);
            FlurryManager.logEvent("IAP_shoes_initiated", new Hash {
                { "Game Mode", iapHashTable["Game Mode"] },
                { "Item", AppConfig.IAPIds[data.id] },
                { "Upsell", false }
            });
        }
    }
}
