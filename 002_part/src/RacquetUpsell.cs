/*
 * Upsell popup for a single racquet. create loads the prefab and stores the tile data, then start
 * fills the title, price, colours and the accuracy and power stats, or shows a logo instead of the
 * stats for Dominator WB racquets.
 */
using System;
using UnityEngine;

[Serializable]
public class RacquetUpsell : UpsellBase
{
	public UnityEngine.GameObject stats;
	public UnityEngine.GameObject dominatorWbLogo;
	
	/// <summary>
	/// tileData must be a RacquetTileData, since start casts it; both fields are set before start
	/// runs.
	/// </summary>
	public static RacquetUpsell create(UpsellBase.UpsellType upsellType, TileData tileData)
	{
		RacquetUpsell racquetUpsell = (RacquetUpsell)STUtils.createObject("Components/RacquetUpsell", typeof(RacquetUpsell));
		racquetUpsell.popUp = (PopUp)STUtils.AddComponentIfNotAdded(((UnityEngine.Component)racquetUpsell).gameObject, typeof(PopUp));
		racquetUpsell.popUp.intensity = 5;
		racquetUpsell.tileData = tileData;
		racquetUpsell.upsellType = upsellType;
		racquetUpsell.popUp.show();
		racquetUpsell.start();
		return racquetUpsell;
	}
	
	protected override void start()
	{
		RacquetUpsell racquetUpsell = this;
		base.start();
		racquetUpsell.setData((RacquetTileData)this.tileData);
	}
	
	private void setData(RacquetTileData data)
	{
		this.lowColor.color = data.lowColor;
		this.highColor.color = data.highColor;
		this.title.text = data.title;
		this.description.text = data.description;
		// data.id is coerced to string to look up the localized price.
		this.buttonText.Text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(StringsStore.Get("buy"), " "), App.Instance().storeManager.purchaseStore.getLocalizedProductPriceWithoutCountryName((string)Boo.Lang.Runtime.RuntimeServices.Coerce(data.id, typeof(string))));
		this.statOneLabel.text = StringsStore.Get("accuracy");
		this.statOneValue.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, data.accuracy);
		// Bars take the stat divided by 10.
		this.statOneBar.Value = (float)(data.accuracy / 10);
		this.statTwoLabel.text = StringsStore.Get("power");
		this.statTwoValue.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, data.power);
		this.statTwoBar.Value = (float)(data.power / 10);
		// Dominator WB racquets show the logo instead of the stats; otherwise each object is
		// toggled only when its state differs.
		if (Racquets.isDominatorWB((string)Boo.Lang.Runtime.RuntimeServices.Coerce(data.id, typeof(string))))
		{
			this.dominatorWbLogo.SetActive(true);
			this.stats.SetActive(false);
		}
		else
		{
			if (this.dominatorWbLogo.active)
			{
				this.dominatorWbLogo.SetActive(false);
			}
			if (!this.stats.active)
			{
				this.stats.SetActive(true);
			}
		}
	}
}
