/*
 * Renders one live-event tile from a LiveTileData. setData stores the data, and prepareTile picks
 * a layout by tileData.state, sets texts, colours, counter and button, then rewires the click
 * handlers. When a countdown ends it calls timeup, which updates the state and renders again, so a
 * future tile can turn into an open one in place. The sync button submits the stored result
 * through the live service. On a reply, the handlers detach themselves, and on success or conflict
 * they store the returned result and render again. An offline tile hides itself once the network
 * is reported available.
 */
using UnityEngine;
using System;

[Serializable]
public class LiveItemRenderer : ItemRenderer {
		
		public LiveTileData tileData;
		
		/// <summary>
		/// Dispatches this renderer itself, not its tile data, so listeners get the whole tile back
		/// from a tap.
		/// </summary>
		public readonly Signal1 selected;
		
		public CCText eventName;
		public tk2dSprite dailyEvent;
		
		public tk2dTextMesh footerText;
		public Counter counter;
		
		public tk2dUIItem syncButton;
		public Spinner spinner;
		public SmartSprite trophy;
		public TileBackground background;
		
		public tk2dUIItem button;
		public CCText buttonText;
		public tk2dSprite buttonGraphic;
		public tk2dTextMesh earnTokenText;
		public BoxCollider box;
		public GameObject sash;
		public tk2dTextMesh sashText;
		
		/// <summary>
		/// Only prepareTile sets this, from app.storeManager, and only when the tile has an event;
		/// syncResults and the reply handlers use it, and OnDestroy detaches from it when set.
		/// </summary>
		private LiveService liveService;
		private bool _syncing = false;
		public GameObject offlineIcon;
		public App app;
		public GameObject bar;
		
		public LiveItemRenderer()
		{
			this.selected = new Signal1(typeof(LiveItemRenderer));
		}
		
		/// <summary>
		/// Guards syncResults against a second submit and keeps the spinner enabled for as long as
		/// a submit is pending.
		/// </summary>
		public virtual bool syncing {
			get { return this._syncing;	}
			set { 
				this._syncing = value;
				if(value){ this.spinner.enabled = true; }
				else if(!value){ this.spinner.enabled = false; }
			}
		}
		
		/// <summary>
		/// Builds the tile from the Tiles/LiveEventTile prefab and sets app, which prepareTile
		/// needs to reach the live service; the data argument is not used here, so setData must
		/// follow.
		/// </summary>
		public static LiveItemRenderer create(TileData data)
		{
			LiveItemRenderer liveItemRenderer = (LiveItemRenderer)STUtils.createObject("Tiles/LiveEventTile", typeof(LiveItemRenderer));
			liveItemRenderer.app = App.Instance();
			return liveItemRenderer;
		}
		
		public override void setData (TileData tileData){
			// The cast throws InvalidCastException for any TileData that is not a LiveTileData.
			this.tileData = (LiveTileData)tileData;
			this.prepareTile();
		}
		public override TileData getData() { return this.tileData; }
		
		public override void prepareTile(){
			if(tileData.@event != null){
				eventName.Text = tileData.@event.title;
				spinner.enabled = false;
				// Paused for every tile with an event; of the layouts below, only the open and
				// future ones resume it.
				counter.pause();
				liveService = app.storeManager.liveService;
				// Shown only when the event grants tokens, e.g. 3 tokens shows it and 0 hides it.
				earnTokenText.gameObject.SetActive(tileData.@event.numberOfTokens > 0);
				
				// An empty tile image falls back to the venue's two flat colours; otherwise the
				// background loads from the image URL.
				if(string.IsNullOrEmpty(tileData.@event.venueConfig.tileImage)){
					background.mainColour = tileData.@event.venueConfig.tileBgnColour;
					background.courtColour = tileData.@event.venueConfig.tileCourtColour;
					
				}
				else{
					background.backgroundUrl = tileData.@event.venueConfig.tileImage;
				}
			}
			else{
				// Without an event, an offline tile shows no title and any other state shows the
				// previous-events label.
				if(tileData.state == LiveTileData.State.Offline){
					eventName.Text = string.Empty;
					spinner.enabled = false;
				}
				else eventName.Text = StringsStore.Get("previousEvents");
				earnTokenText.gameObject.SetActive(false);
			}
			// A state with no case here gets only the shared setup above.
			switch(tileData.state){
				case LiveTileData.State.PastCondensedTile:
					preparePastCondensedTile();
					break;
				case LiveTileData.State.PastSynced:
					preparePastSyncedTile();
					break;
				case LiveTileData.State.PastNotSynced:
					preparePastNotSyncedTile();
					break;
				case LiveTileData.State.PresentNotSynced :
					preparePresentNotSyncedTile();
					break;
				case LiveTileData.State.PresentSynced:
					preparePresentSyncedTile();
					break;
				case LiveTileData.State.Future:
					prepareFutureTile();
					break;
				case LiveTileData.State.Open:
					prepareOpenTile();
					break;
				case LiveTileData.State.Offline:
					prepareOfflineTile();
					break;
				case LiveTileData.State.LevelOpen:
					prepareLevelOpenTile();
					break;
				case LiveTileData.State.LevelLost :
					prepareLevelLostTile();
					break;
			}
			
			//tile button events; prepareTile runs again on the same tile, so each is taken off first
			button.OnClick -= onTileClick;
			button.OnClick += onTileClick;
			
			//sync button events
			syncButton.OnClick -= onSyncClick;
			syncButton.OnClick += onSyncClick;
			
			// Token events hide the icon; other events show the daily or levels icon chosen by
			// isDaily.
			if(tileData.@event != null && !tileData.@event.isToken) dailyEvent.SetSprite(tileData.@event.isDaily ? "270_icon_DC" : "270_icon_levels");
			else dailyEvent.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// In this class this only dispatches selected, so an offline tap and a normal tap reach
		/// listeners the same way.
		/// </summary>
		public virtual void syncAllData(){ selected.dispatch(this); }
		
		private void onTileClick() { if(tileData.state == LiveTileData.State.Offline){ this.syncAllData(); } else { selected.dispatch(this); } }
		
		/// <summary>
		/// On an offline tile the sync button acts like the tile itself; in other states it submits
		/// the stored result.
		/// </summary>
		private void onSyncClick() { if(tileData.state == LiveTileData.State.Offline){ this.syncAllData(); } else { this.syncResults(); } }
		
		public virtual void OnValidate() {}
		
		private void preparePastCondensedTile(){
			syncButton.gameObject.SetActive(false);
			trophy.gameObject.SetActive(false);
			counter.pause();
			
			background.mainColour = Color.black;
			// Past condensed tiles override any venue colours set earlier with black and a grey
			// court.
			background.courtColour = new Color(0.3f, 0.3f, 0.3f, 1.0f);
			
			// Example: with 5 checked past events the footer ends in ": 5".
			footerText.text = StringsStore.Get("liveEvents") + ": " + tileData.numberOfPastCheckedEvents;
			button.gameObject.SetActive(true);
			this.setViewAllButton();
		}
		
		private void preparePastSyncedTile(){
			syncButton.gameObject.SetActive(false);
			counter.pause();
			
			footerText.text = StringsStore.Get("resultsIn");
			
			// The medal shows only when a trophy exists and reports itself valid, and it always
			// loads the default medal sprite.
			if(tileData.eventResult.trophy != null && tileData.eventResult.trophy.isValid){
				trophy.gameObject.SetActive(true);
				trophy.load(string.Empty, "defaultMedal");
			}
			else
				trophy.gameObject.SetActive(false);
			
			button.gameObject.SetActive(true);
			this.setViewResultButton();
		}
		
		private void preparePastNotSyncedTile(){
			counter.pause();
			trophy.gameObject.SetActive(false);
			button.gameObject.SetActive(false);
			footerText.text = StringsStore.Get("liveResultNotSubmittedTileMessage");
			syncButton.gameObject.SetActive(true);
		}

        private void preparePresentSyncedTile()
        {
            syncButton.gameObject.SetActive(false);
            counter.pause();

            trophy.gameObject.SetActive(false);
            footerText.text = StringsStore.Get("resultPending");
            button.gameObject.SetActive(true);
            // A loss asks for a replay, while a tie or a win offers the result, e.g. 3 against 3
            // shows view result.
            if(tileData.eventResult.opponentScore.greaterThan (tileData.eventResult.playerScore))
            {
                this.setPlayAgainButton();
            }
            else
            {
                this.setViewResultButton();
            }
        }

        private void preparePresentNotSyncedTile()
        {
            counter.pause();
            trophy.gameObject.SetActive(false);
            footerText.text = StringsStore.Get("liveResultNotSubmittedTileMessage");
            button.gameObject.SetActive(true);

            // Unlike the synced case, the choice here rests on hasWon, and the sync button stays
            // visible so the result can still be submitted.
            if (!tileData.eventResult.hasWon)
            {
                this.setPlayAgainButton();
            }
            else
            {
                this.setViewResultButton();
            }
            syncButton.gameObject.SetActive(true);
        }

        private void prepareOpenTile()
        {
            syncButton.gameObject.SetActive(false);
            trophy.gameObject.SetActive(false);

            sash.SetActive(true);
			sashText.color = tileData.@event.tileColour;
			
            // Counts down the seconds left until the event ends, e.g. endTime 1000 and now 940
            // start it at 60; when it completes, timeup re-evaluates the state.
            counter.reset((uint)((long)tileData.@event.endTime - (int)timestamp.now()), 0, 1);
            // prepareTile runs again for this state (timeup itself calls it); the signal ignores
            // timeup when it is already added.
            counter.onCountComplete += this.timeup;
			
            counter.resume();
            button.gameObject.SetActive(true);
            this.setPlayNowButton();
        }

        private void prepareFutureTile()
        {
            syncButton.gameObject.SetActive(false);
            trophy.gameObject.SetActive(false);
			button.gameObject.SetActive(false);
			
            // Counts down to the start time instead, so on completion timeup moves this tile to
            // its next state; a future tile has no button.
            counter.reset((uint)((long)tileData.@event.startTime - (int)timestamp.now()), 0, 1);
            counter.onCountComplete += this.timeup;
			
            counter.resume();
        }

        private void prepareLevelOpenTile()
        {
            syncButton.gameObject.SetActive(false);
            trophy.gameObject.SetActive(false);

            sash.SetActive(true);
			sashText.color = tileData.@event.tileColour;
			
            counter.pause();
			footerText.gameObject.SetActive(true);
            footerText.text = StringsStore.Get("levelTileOpenMessage");
            button.gameObject.SetActive(true);
            this.setPlayNowButton();
        }

        private void prepareLevelLostTile()
        {
            syncButton.gameObject.SetActive(false);
            counter.pause();
            trophy.gameObject.SetActive(false);
			footerText.gameObject.SetActive(true);
            footerText.text = StringsStore.Get("levelTileLostMessage");
            button.gameObject.SetActive(true);
            this.setPlayAgainButton();
        }
		
		private void prepareOfflineTile()
		{
			counter.pause();
			trophy.gameObject.SetActive(false);
			this.setConnectButton();
			footerText.text = StringsStore.Get("connectTileMessage");
			syncButton.gameObject.SetActive(true);
			
			offlineIcon.SetActive(true);
			// Keeps listening after rendering so the tile can hide itself when the network
			// returns.
			NetAvailabiltyService.netAvailable += this.checkOfflineTileRequired;
		}
		
		internal virtual void checkOfflineTileRequired(bool netAvailable)
		{
			// A false report changes nothing and keeps the listener attached; a true one hides the
			// whole tile and detaches.
			if(netAvailable)
			{
				this.gameObject.SetActive(false);
				NetAvailabiltyService.netAvailable -= this.checkOfflineTileRequired;
			}
		}

        /// <summary>
        /// All button setters share one sprite and differ only in the localized label key.
        /// </summary>
        internal virtual void setViewResultButton()
        {
            this.buttonGraphic.SetSprite("button_green_big_up");
            buttonText.Text = StringsStore.Get("viewResult");
        }
        internal virtual void setPlayAgainButton()
        {
            this.buttonGraphic.SetSprite("button_green_big_up");
            buttonText.Text = StringsStore.Get("replay");
        }
		
		internal virtual void setViewAllButton()
        {
            this.buttonGraphic.SetSprite("button_green_big_up");
            buttonText.Text = StringsStore.Get("viewAll");
        }

        internal virtual void setPlayNowButton(){
            this.buttonGraphic.SetSprite("button_green_big_up");
            buttonText.Text = StringsStore.Get("playNow");
        }
		
		internal virtual void setConnectButton(){
            this.buttonGraphic.SetSprite("button_green_big_up");
            buttonText.Text = StringsStore.Get("connectTileTitle");
        }
		
		private void timeup(){
			// The state must be updated before rendering, or prepareTile would lay out the old
			// state again.
			tileData.updateState();
			this.prepareTile();
		}
		
		#region syncing functions
		public virtual void syncResults(){
			// A submit already pending returns at once, so the handlers are never added twice.
			if(syncing)	return;
			syncing = true;
			
			// Handlers are attached before submitResult, so a reply raised during the call is
			// still received.
			liveService.onResultSubmit += this.resultSubmit;
			liveService.onResultSubmitConflict += this.resultSubmitConflict;
			liveService.onResultSubmitTimeout += this.resultSubmitTimeout;
			liveService.submitResult(tileData.eventResult, tileData.@event.isDaily, tileData.@event.isToken);
		}
		
		public virtual void resultSubmit(LiveEventResult result){
			// A null result detaches the handlers and stops the spinner for every tile listening,
			// without re-rendering.
			if(result == null){
				liveService.onResultSubmit -= this.resultSubmit;
				liveService.onResultSubmitConflict -= this.resultSubmitConflict;
				liveService.onResultSubmitTimeout -= this.resultSubmitTimeout;
				
				syncing = false;
			} else {
				// The service is shared between tiles, so replies for another match are ignored
				// and the handlers stay attached.
				if(tileData.@event.matchId != result.matchId) return;
				
				liveService.onResultSubmit -= this.resultSubmit;
				liveService.onResultSubmitConflict -= this.resultSubmitConflict;
				liveService.onResultSubmitTimeout -= this.resultSubmitTimeout;
	
				syncing = false;
				
				tileData.eventResult = result;
				prepareTile();					
			}
		}
	
		public virtual void resultSubmitConflict(LiveEventResult result){
			if(tileData.@event.matchId != result.matchId) return;
			
			syncing = false;
			
			liveService.onResultSubmit -= this.resultSubmit;
			liveService.onResultSubmitConflict -= this.resultSubmitConflict;
			liveService.onResultSubmitTimeout -= this.resultSubmitTimeout;
			
			// On conflict the returned result replaces the local one and the tile re-renders from
			// it.
			tileData.eventResult = result;
			prepareTile();	
		}
		
		/// <summary>
		/// A timeout keeps the stored result and layout, so the sync button can submit again.
		/// </summary>
		public virtual void resultSubmitTimeout(LiveEventResult result){
			if(tileData.@event.matchId != result.matchId) return;
			
			syncing = false;
			
			liveService.onResultSubmit -= this.resultSubmit;
			liveService.onResultSubmitConflict -= this.resultSubmitConflict;
			liveService.onResultSubmitTimeout -= this.resultSubmitTimeout;
		}
		#endregion
		public override float length {
			// The tile's length is the height of its box collider.
			get { return this.box.size.y; }
		}
		
		public virtual void OnDestroy(){
			// liveService is null when prepareTile never saw an event, so there is nothing to
			// detach.
			if(liveService != null)
			{
				liveService.onResultSubmit -= this.resultSubmit;
				liveService.onResultSubmitConflict -= this.resultSubmitConflict;
				liveService.onResultSubmitTimeout -= this.resultSubmitTimeout;
			}
			
			liveService= null;
			try{ NetAvailabiltyService.netAvailable -= this.checkOfflineTileRequired; }
			catch(Exception){}
		}
}
