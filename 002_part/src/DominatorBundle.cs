/*
 * Builds the Dominator promotion popup. create instantiates the prefab, attaches and shows a
 * PopUp, then calls start. start sets the purchase id, runs the base start, fills the racquet,
 * shoes and clothes titles from StringsStore and computes the saving percentage for this pack.
 */
using System;

[Serializable]
public class DominatorBundle : PromotionBundleBase
{
	[NonSerialized] static PromotionName promotionPackName = PromotionName.Dominator;
	public DominatorBundle(){}
	
	public static DominatorBundle create()
	{
		DominatorBundle packOnSale=(DominatorBundle)STUtils.createObject("Components/DominatorBundle", typeof(DominatorBundle));


		packOnSale.popUp=(PopUp)STUtils.AddComponentIfNotAdded(packOnSale.gameObject, typeof(PopUp));
		packOnSale.popUp.intensity=3; 

		packOnSale.popUp.show();
		
		packOnSale.start();
		
		return packOnSale;		
	}
	
	public override void start ()
	{
		// The id is "F_DominatorPack" when isFemale() is true and "M_DominatorPack" otherwise. It
		// is assigned before base.start runs.
		purcahseId = (isFemale()?"F":"M") + "_DominatorPack";
		base.start ();
		setData();
	}
	
	void setData()
	{
		base.setData(promotionPackName);
		racquetTitleValue.text				=	StringsStore.Get("racquet7Name");
		shoesTitleValue.text				=	StringsStore.Get("dominatorPackShoesTitle");
		clothesTitle.text					=	StringsStore.Get("dominatorPackClothesTitle");
				
		computeSavingPercentage(promotionPackName);
	}

	public override string getPromotionName ()
	{
		return "dominator";
	}
}
