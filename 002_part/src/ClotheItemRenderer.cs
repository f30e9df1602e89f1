using System;
using UnityEngine;

/// <summary>
/// Tile for one clothing item. It shows a buy button with the store price until the item is bought,
/// then a select button that marks it in use.
/// </summary>
[System.Serializable]
public class ClotheItemRenderer : ItemRenderer
{
	public ClotheTileData tileData;
	public Signal1 select = new Signal1(typeof(ClotheItemRenderer));
	public Signal1 tryOn = new Signal1(typeof(ClotheTileData));
	public Signal1 buy = new Signal1(typeof(ClotheTileData));
	public tk2dTextMesh price;
	public tk2dUIItem tryButton;
	public tk2dUIItem buyButton;
	public tk2dUIItem selectButton;
	public TextMesh selectText;
	public Transform maleClothe;
	public Transform femaleClothe;
	public TextMesh buyButtonText;

	public static ClotheItemRenderer create(TileData data)
	{
		return (ClotheItemRenderer)STUtils.createObject("Tiles/ClotheTile", typeof(ClotheItemRenderer));
	}

	/// <summary>
	/// Looks up child objects by path. Each named child must exist in the prefab, or the lookup
	/// fails at startup.
	/// </summary>
	public virtual void Awake()
	{
		this.price = this.gameObject.transform.FindChild("PriceTag").GetComponent<tk2dTextMesh>();
		this.tryButton = this.gameObject.transform.FindChild("Try").GetComponent<tk2dUIItem>();
		this.buyButton = this.gameObject.transform.FindChild("Buy").GetComponent<tk2dUIItem>();
		this.selectButton = this.gameObject.transform.FindChild("Select").GetComponent<tk2dUIItem>();
		this.selectText = this.gameObject.transform.FindChild("Select/graphic/text").GetComponent<TextMesh>();
		this.maleClothe = this.gameObject.transform.FindChild("Clothe/Male").GetComponent<Transform>();
		this.femaleClothe = this.gameObject.transform.FindChild("Clothe/Female").GetComponent<Transform>();
		this.buyButtonText = this.gameObject.transform.FindChild("Buy/graphic/text").GetComponent<TextMesh>();
		
		this.price.gameObject.SetActive(false);
		this.tryButton.gameObject.SetActive(false);
	}

	public override float length
	{
		get { return 15; }
	}

	public virtual void prepareTile()
	{
		ClotheItemRenderer self = this;
		// Handlers are added on every call and never removed, so each setData on the same instance
		// adds another set of click handlers.
		tryButton.OnClick += delegate()
		{
			self.tryOn.dispatch(tileData);
		};

		buyButton.OnClick += delegate()
		{
            // Buying is ignored once the item is bought. The purchase listener is registered
            // before the buy signal goes out, so a purchase result that arrives during dispatch is
            // still caught.
            if (!self.tileData.bought)
            {
                	App.Instance().storeManager.purchaseStore.onItemPurchased.add(onPurchaseCallBack);
				    self.buy.dispatch(self.tileData);
            }
		};

		selectButton.OnClick += delegate()
		{
			self.select.dispatch(this);
		};

        if (this.tileData.female)
        {
            this.femaleClothe.gameObject.SetActive(true);
            this.maleClothe.gameObject.SetActive(false);
            
            (this.femaleClothe.FindChild("dress").GetComponent<tk2dSprite>()).color = this.tileData.primaryColor;
            (this.femaleClothe.FindChild("dressDetail").GetComponent<tk2dSprite>()).color = this.tileData.secondaryColor;
            (this.femaleClothe.FindChild("belt").GetComponent<tk2dSprite>()).color = this.tileData.secondaryColor;
        }
        else
        {
            this.femaleClothe.gameObject.SetActive(false);
            this.maleClothe.gameObject.SetActive(true);

            (this.maleClothe.FindChild("shirt").GetComponent<tk2dSprite>()).color = this.tileData.primaryColor;
            (this.maleClothe.FindChild("shirtDetail").GetComponent<tk2dSprite>()).color = this.tileData.secondaryColor;
            (this.maleClothe.FindChild("shorts").GetComponent<tk2dSprite>()).color = this.tileData.secondaryColor;
            (this.maleClothe.FindChild("belt").GetComponent<tk2dSprite>()).color = this.tileData.secondaryColor;
        }

		// showSelectConfigurations always resets the tile to unselected. selectItem must therefore
		// run after it, or an item that is in use would show as unselected.
		if (this.tileData.bought)
		{
			self.showSelectConfigurations();
			if(this.tileData.inUse)
				this.selectItem();
		}
		else
			self.showBuyConfigurations();

	}

	public virtual void selectItem()
	{
		selectText.text = StringsStore.Get("inUse");
		tileData.inUse = true;
	}

	public virtual void unselectItem()
	{
		selectText.text = StringsStore.Get("fcSelectButton");
		tileData.inUse = false;
	}

	private void showSelectConfigurations()
	{
		price.gameObject.SetActive(false);
		tryButton.gameObject.SetActive(false);
		buyButton.gameObject.SetActive(false);

		selectButton.gameObject.SetActive(true);
		unselectItem();
	}

	/// <summary>
	/// The price is read twice from the store, once for the tag and once for the button label, both
	/// keyed by the item id.
	/// </summary>
	private void showBuyConfigurations()
	{
		price.text = App.Instance().storeManager.purchaseStore.getLocalizedProductPriceWithoutCountryName(tileData._id);
		buyButtonText.text = StringsStore.Get("buy")+" "+App.Instance().storeManager.purchaseStore.getLocalizedProductPriceWithoutCountryName(tileData._id);
		buyButton.gameObject.SetActive(true);

		selectButton.gameObject.SetActive(false);
	}

    /// <summary>
    /// The listener removes itself on any result, so a failed or cancelled purchase needs another
    /// buy click to listen again. Only Success marks the item bought and switches the tile to
    /// select mode.
    /// </summary>
    private void onPurchaseCallBack(PurchaseManager.PurchaseState status, string IapId)
    {
        App.Instance().storeManager.purchaseStore.onItemPurchased.remove(onPurchaseCallBack);
        if (status == PurchaseManager.PurchaseState.Success)
        {
            tileData.bought = true;
			this.showSelectConfigurations();
        }
    }

	/// <summary>
	/// If data is not a ClotheTileData, tileData becomes null and prepareTile fails on it.
	/// </summary>
	public override void setData(TileData data)
	{
		this.tileData = data as ClotheTileData;
		this.prepareTile();
	}

	public override TileData getData()
	{
		return tileData;
	}

	public virtual void OnDestroy()
	{
		this.tileData = null;
	}
	
}
