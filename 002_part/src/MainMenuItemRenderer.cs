/*
 * Renders one main-menu tile chosen by its id. create instantiates the matching prefab and adds
 * this renderer, and setData stores the data while prepareTile fills the tile for that id and
 * hooks the click. A tap, or STClicked, dispatches selected with the tile data.
 */
using UnityEngine;
using System;

[Serializable]
public class MainMenuItemRenderer : ItemRenderer {
		
		public MainMenuTileData tileData;
		public readonly Signal1 selected;
		
		public tk2dTextMesh message;
		public tk2dUIItem uiItem;
		public tk2dSprite bar1;
		public tk2dSprite bar2;
		public tk2dSprite bar3;
		public SmartSprite promoImage;
		public tk2dSprite tileBackground;
		public GameObject notification;
		public tk2dSprite notificationArrow;
		
		public MainMenuItemRenderer()
        {
            this.selected = new Signal1(typeof(MainMenuTileData));
        }
		
		/// <summary>
		/// Each known id loads its own prefab and adds the renderer only when it is not already
		/// there; an unknown id returns null.
		/// </summary>
		public static Component create(TileData data){
			switch(data.id)
			{
				case "menuPractice":
					return STUtils.AddComponentIfNotAdded((GameObject)GameObject.Instantiate(Resources.Load("Tiles/MainTileTraining" ,typeof(GameObject))), typeof(MainMenuItemRenderer));
				case "menuLive":
					return STUtils.AddComponentIfNotAdded((GameObject)GameObject.Instantiate(Resources.Load("Tiles/MainTileStickLive" ,typeof(GameObject))), typeof(MainMenuItemRenderer));
				case "menuTour":
					return STUtils.AddComponentIfNotAdded((GameObject)GameObject.Instantiate(Resources.Load("Tiles/MainTileTour" ,typeof(GameObject))), typeof(MainMenuItemRenderer));
				case "menuPromo":
					return STUtils.AddComponentIfNotAdded((GameObject)GameObject.Instantiate(Resources.Load("Tiles/MainTilePromo" ,typeof(GameObject))), typeof(MainMenuItemRenderer));
				default:
					return null;
			}	
		}
		
		public virtual void Awake() {}
		
		public override float length {
	        // Every main-menu tile reports the same fixed length of 15.
	        get { return 15; }
	    }
		
		public override void prepareTile() {
			
			uiItem.OnClick += OnTileClick;
			switch(tileData.id)
			{
				case "menuPractice":
					message.text = StringsStore.Get("practiceMessage");
                    ProgressStore.TrainingLevel trainingIcon = tileData.trainingLevel;
                    // A bar lights only for a level strictly above its threshold. Example:
                    // Intermediate lights bar1 only, and bar3 needs a level above Advance.
                    if (trainingIcon > ProgressStore.TrainingLevel.Novice) { bar1.SetSprite("240_bar_on");}
                    if (trainingIcon > ProgressStore.TrainingLevel.Intermediate) { bar2.SetSprite("240_bar_on");}
                    if (trainingIcon > ProgressStore.TrainingLevel.Advance) { bar3.SetSprite("240_bar_on"); }	
					break;
				case "menuTour":
					// The tour tile starts with its notification hidden until onTourUpdated shows
					// it.
					message.text = StringsStore.Get("tourMessage");
                    notification.SetActive(false);
					break;
				case "menuLive":
					message.text = StringsStore.Get("liveMessage");
					break;
                // Promo tiles take their background colour and image from the promo data and set
                // no message.
                case "menuPromo":
                    tileBackground.color = tileData.promo.colour;
                    promoImage.load(tileData.promo.imageUrl as string, null);
                    break;
			}
		}
		
		/// <summary>
		/// The as cast leaves tileData null when data is not a MainMenuTileData.
		/// </summary>
		public override void setData(TileData data) { this.tileData = data as MainMenuTileData; this.prepareTile(); }
		public override TileData getData() { return this.tileData; }
		private void OnTileClick(){ selected.dispatch(this.tileData); }
		
		/// <summary>
		/// Shows the notification with an up arrow when points increased and a down arrow
		/// otherwise; prepareTile on the tour tile hides it again.
		/// </summary>
		public virtual void onTourUpdated(bool pointsIncreased) {
			this.notification.SetActive(true);
			if(pointsIncreased)
				this.notificationArrow.SetSprite("00_wt_up");
			else
				this.notificationArrow.SetSprite("00_wt_down");
        }
		
		/// <summary>
		/// Drops the references to the data, text and click item when the tile is destroyed.
		/// </summary>
		public virtual void OnDestroy(){
			this.tileData = null;
			this.message = null;
			this.uiItem = null;
		}
		
		/// <summary>
		/// Routes an external click through the same handler as a tap, so both dispatch selected.
		/// </summary>
		public override void STClicked() {
	        this.OnTileClick();
	    }
}
