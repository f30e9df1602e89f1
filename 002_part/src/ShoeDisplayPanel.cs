/// <summary>
/// Fills a shoe detail panel from ShoeTileData the same way RacquetDisplayPanel fills a racquet
/// panel, with reaction and speed in place of accuracy and power and no logo or stats toggle. Each
/// stat is divided by 10 for its bar, so a speed of 4 fills 0.4.
/// </summary>
[System.Serializable]
public class ShoeDisplayPanel : UnityEngine.MonoBehaviour{
    public tk2dTextMesh title;
    public tk2dTextMesh description;
    public tk2dTextMesh reactionLabel;
    public tk2dUIProgressBar reactionBar;
    public tk2dTextMesh reactionValue;
    public tk2dTextMesh speedLabel;
    public tk2dUIProgressBar speedBar;
    public tk2dTextMesh speedValue;
    public UnityEngine.TextMesh buttonLabel;
    public tk2dUIItem buyButton;
	public PushDownButton buyButtonPushDownComponent;
	public tk2dSprite buyButtonGraphic;
	
    public ShoeDisplayPanel():base() {
    }        
    
    public virtual void setData(ShoeTileData data) {
        this.title.text = data.title;
        this.description.text = data.description;
        this.reactionLabel.text = StringsStore.Get("reaction");
        this.reactionValue.text = data.reaction.ToString();
        this.reactionBar.Value = (float)data.reaction / 10.0f;
        this.speedLabel.text = StringsStore.Get("speed");
        this.speedValue.text = data.speed.ToString();
        this.speedBar.Value = (float)data.speed / 10.0f;
        // The button is disabled with the in-use label when the shoe is owned and in use, enabled
        // with the select label when it is owned but not in use, and enabled with the buy label
        // and the store's localized price for data.id when it is not owned.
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
    }
}
