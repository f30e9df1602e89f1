/*
 * Builds the Elite promotion popup. create instantiates the prefab, attaches and shows a PopUp,
 * then calls start. start sets the purchase id, runs the base start, fills the racquet, shoes and
 * clothes titles from StringsStore and computes the saving percentage for this pack.
 */
using System;

[Serializable]
public class ElitePackBundle : PromotionBundleBase
{
	[NonSerialized] static PromotionName promotionPackName = PromotionName.Elite;
	public ElitePackBundle(){}

	public static ElitePackBundle create()
	{
		ElitePackBundle packOnSale=(ElitePackBundle)STUtils.createObject("Components/ElitePackBundle", typeof(ElitePackBundle));

		packOnSale.popUp=(PopUp)STUtils.AddComponentIfNotAdded(packOnSale.gameObject, typeof(PopUp));
		packOnSale.popUp.intensity=3; 
		packOnSale.popUp.show();
		
		packOnSale.start();
		  
		return packOnSale;		
	}
	
	public override void start ()
	{
		// The id is "F_ElitePack" when isFemale() is true and "M_ElitePack" otherwise. It is
		// assigned before base.start runs.
		purcahseId = (isFemale()?"F":"M") + "_ElitePack";
		 
		base.start ();
		
		setData();
	}
	
	void setData()
	{
		base.setData(promotionPackName);
		racquetTitleValue.text				=	StringsStore.Get("racquet5Name");
		shoesTitleValue.text				=	StringsStore.Get("elitePackShoesTitle");
		clothesTitle.text					=	StringsStore.Get("elitePackClothesTitle");
				
		computeSavingPercentage(promotionPackName);
	}
	
	public override string getPromotionName ()
	{
		return "elite";
	}
}
