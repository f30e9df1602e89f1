/*
 * Pro pack popup: builds the prefab, sets a gender-specific product id and fills the shared bundle
 * view with Propack items, names and saving.
 */
using System;
using UnityEngine;

[Serializable]
public class PropackBundle : PromotionBundleBase
{
	[NonSerialized]
	private static PromotionBundleBase.PromotionName promotionPackName = PromotionBundleBase.PromotionName.Propack;
	
	/// <summary>
	/// Loads the prefab, adds a PopUp if missing and shows it, then calls start itself, because
	/// Unity does not call the lowercase start.
	/// </summary>
	public static PropackBundle create()
	{
		PropackBundle propackBundle = (PropackBundle)STUtils.createObject("Components/PropackBundle", typeof(PropackBundle));
		propackBundle.popUp = (PopUp)STUtils.AddComponentIfNotAdded(((UnityEngine.Component)propackBundle).gameObject, typeof(PopUp));
		propackBundle.popUp.intensity = 3;
		propackBundle.popUp.show();
		propackBundle.start();
		return propackBundle;
	}
	
	public override void start()
	{
		PropackBundle propackBundle = this;
		// Set before base.start, which prices the buy label with it, giving M_Propack or
		// F_Propack.
		this.purcahseId = Boo.Lang.Runtime.RuntimeServices.op_Addition(PromotionBundleBase.isFemale() == false ? "M" : "F", "_Propack");
		base.start();
		propackBundle.setData();
	}
	
	private void setData()
	{
		this.setData(PropackBundle.promotionPackName);
		this.racquetTitleValue.text = StringsStore.Get("racquet2Name");
		this.shoesTitleValue.text = StringsStore.Get("shoeStickReact");
		this.clothesTitle.text = StringsStore.Get("proPackClothesTitle");
		this.computeSavingPercentage(PropackBundle.promotionPackName);
	}
	
	public override string getPromotionName()
	{
		return "pro";
	}
}
