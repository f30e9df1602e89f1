/*
 * Creates and starts the Beacher promotion pack. create instantiates the prefab, adds a PopUp if
 * missing, shows it with intensity 3 and calls start. start builds a gender-prefixed purchase id
 * before the base start runs, then fills the title texts and saving percentage from the shared
 * base data for this promotion.
 */
using UnityEngine;
using System;

[Serializable]
public class BeacherPackBundle : PromotionBundleBase {
	
	public static BeacherPackBundle create()
	{
		BeacherPackBundle beacherPackBundle = (BeacherPackBundle)STUtils.createObject("Components/BeacherPackBundle", typeof(BeacherPackBundle));
		
		beacherPackBundle.popUp = (PopUp)STUtils.AddComponentIfNotAdded(beacherPackBundle.gameObject, typeof(PopUp));
		
		beacherPackBundle.popUp.intensity = 3;
		
		beacherPackBundle.popUp.show();
		
		beacherPackBundle.start();
		
		return beacherPackBundle;
	}
	
	[NonSerialized]
	static PromotionBundleBase.PromotionName promotionPackName = PromotionBundleBase.PromotionName.Beacher;

	public override void start ()
	{
		// Produces "F_BeacherPack" when isFemale() is true, otherwise "M_BeacherPack".
		purcahseId = (!isFemale() ? "M" : "F") + "_BeacherPack";
		
		base.start ();
		
		setData();
	}
	
	void setData()
	{
		// Base data must be loaded first, since the saving percentage below is computed for the
		// same promotion name.
		base.setData(promotionPackName);
		
		shoesTitleValue.text = StringsStore.Get("dominatorPackShoesTitle");
		
		clothesTitle.text = "+ " + StringsStore.Get("beacherPackClothesTitle");
		
		computeSavingPercentage(promotionPackName);
	}
	
	public override string getPromotionName()
	{
	    return "beacher";
	}
	
	
}
