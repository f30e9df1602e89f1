/// <summary>
/// Fills a racquet detail panel from RacquetTileData: title, description, localized accuracy and
/// power labels with values and bars, and a buy button. The button's sprite, enabled state and
/// label follow the bought and inUse flags. Each stat is divided by 10 for its bar, so an accuracy
/// of 7 fills 0.7.
/// </summary>
[System.Serializable]
public class RacquetDisplayPanel : UnityEngine.MonoBehaviour{
	public string racquetId;
    public RacquetTileData data;
    public tk2dTextMesh title;
    public tk2dTextMesh description;
    public tk2dTextMesh accuracyLabel;
    public tk2dUIProgressBar accuracyBar;
    public tk2dTextMesh accuracyValue;
    public tk2dTextMesh powerLabel;
    public tk2dUIProgressBar powerBar;
    public tk2dTextMesh powerValue;
    public UnityEngine.TextMesh buttonLabel;
	public PushDownButton buyButtonPushDownComponent;
	public tk2dSprite buyButtonGraphic;
	public UnityEngine.GameObject dominatorWbLogo;
	public UnityEngine.GameObject stats;

    public RacquetDisplayPanel():base() {
    }        
    
    public virtual void setData( RacquetTileData data ) {
    	this.data = data;
    	this.racquetId = (string)data.id;
        this.title.text = data.title;
        this.description.text = data.description;
        this.accuracyLabel.text = StringsStore.Get("accuracy");
        this.accuracyValue.text = data.accuracy.ToString();
        this.accuracyBar.Value = (float)data.accuracy / 10.0f;
        this.powerLabel.text = StringsStore.Get("power");
        this.powerValue.text = data.power.ToString();
        this.powerBar.Value = (float)data.power / 10.0f;
        // Three button states: bought and in use is disabled with the in-use label; bought but not
        // in use is enabled with the select label; not bought is enabled with the buy label plus
        // the store's localized price for data.id.
        if( data.bought ) {
            if( data.inUse ) {
                this.buyButtonGraphic.SetSprite( "170_inuse" ); // MAGICKNUMBER
                this.buyButtonPushDownComponent.SetEnable( false );
                this.buttonLabel.text = StringsStore.Get("inUse");
            } else {
                this.buyButtonGraphic.SetSprite( "button_green_big_up" ); // MAGICKNUMBER
                this.buyButtonPushDownComponent.SetEnable( true );
                this.buttonLabel.text = StringsStore.Get("fcSelectButton");
            }
        } else {
            this.buyButtonGraphic.SetSprite( "button_green_big_up" ); // MAGICKNUMBER
            this.buyButtonPushDownComponent.SetEnable( true );
            this.buttonLabel.text = StringsStore.Get("buy")+" "+App.Instance().storeManager.purchaseStore.getLocalizedProductPriceWithoutCountryName( (string)data.id );
        }
        
		// For racquets that isDominatorWB accepts, the logo replaces the stats block. Otherwise
		// the logo is hidden and the stats are shown, and each is only changed when its active
		// flag differs.
		if( Racquets.isDominatorWB( this.racquetId ) ) {
			dominatorWbLogo.SetActive( true );
			stats.SetActive( false );
		}
		else {
			if( dominatorWbLogo.active )
				dominatorWbLogo.SetActive( false );
			if( !stats.active ) 
				stats.SetActive( true );
		}
    }
}
