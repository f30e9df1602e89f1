/*
 * Upsell popup for a shoe: create builds the prefab, shows it as a PopUp at intensity 5 and calls
 * start, which fills the shared upsell labels from the ShoeTileData.
 */
using System;
using UnityEngine;

[Serializable]
public class ShoeUpsell : UpsellBase
{
  public ShoeUpsell()
  {
  }

  public static ShoeUpsell create(UpsellBase.UpsellType upsellType, ShoeTileData tileData)
  {
    ShoeUpsell component = (ShoeUpsell) STUtils.createObject("Components/ShoeUpsell", typeof (ShoeUpsell));
    component.popUp = (PopUp) STUtils.AddComponentIfNotAdded(((Component) component).gameObject, typeof (PopUp));
    component.popUp.intensity =  5;
    // tileData and upsellType must be set before start, because start reads tileData to fill the
    // labels.
    component.tileData = tileData;
    component.upsellType = upsellType;
    component.popUp.show();
    component.start();
    return component;
  }

  protected override void start()
  {
    base.start();
    setData((ShoeTileData) tileData);
  }

  public virtual void setData(ShoeTileData data)
  {
    lowColor.color = data.color1;
    highColor.color = data.color2;
    title.text = data.title;
    description.text = data.description;
    // The label reads the localized buy word plus the store price for the product id, separated by
    // one space.
    buttonText.Text = "" + StringsStore.Get("buy") + " " + App.Instance().storeManager.purchaseStore.getLocalizedProductPriceWithoutCountryName((string)data.id);
    statOneLabel.text = StringsStore.Get("reaction");
    statOneValue.text = data.reaction.ToString();
    statOneBar.Value = (float) (data.reaction / 10);
    statTwoLabel.text = StringsStore.Get("speed");
    statTwoValue.text = data.speed.ToString();
    statTwoBar.Value = (float) (data.speed / 10);
  }
}
