/*
 * Shows the player's trophy cabinet. prepare fills in the name and world rank, starts an async
 * avatar thumbnail, and loads the trophies from the account store into an OptimizedScroller of
 * TrophyTileData tiles. Selecting a tile fades in the detail panel. Back closes that panel when it
 * is open and otherwise pops the view. Tile and button listeners are attached in start and removed
 * in stop, and dispose releases the scroller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TrophyCabinet : ViewContainer
{
	private List<STTrophy> trophies;
	private bool _syncing;
	private OptimizedScroller menu;
	
	public tk2dUIItem viewOnlineButton;
	public tk2dUIItem rankInfoButton;
	
	public tk2dTextMesh playerName;
	public tk2dTextMesh emptyCabinetMessage;
	public tk2dTextMesh trophiesCount;
	
	public GameObject trophiesPanel;
	
	private bool _isTrophyDeatilPanelOpen;
	public TrophyDetailPanel trophyDetailPanel;
	
	private PlayerAccount playerAccount;
	public tk2dTextMesh playerRank;

	
	public override void prepare()
	{
		base.prepare();
		// init is called first when storeManager is null so the store lookups below have something
		// to read.
		if(app.storeManager == null) app.init();
		playerName.text = app.storeManager.accountStore.isLoggedIn().displayName;
		setPlayerWorldRank();
		
		playerAccount = app.storeManager.accountStore.retrievePlayer();
		CharacterModel.modelCreated+=characterLoaded;
		// One avatar and one thumbnail model name are passed, and characterLoaded receives the
		// result.
		CharacterModel.createThumbAsync( new STAvatar[]{playerAccount.avatar}, new string[]{CharacterModel.model3_thumb} );
		
		fetchTrophies();
	}
	
	private void characterLoaded(CharacterModel character) 
	{
		// Unsubscribes first so later models are not handled, then parents the thumbnail under the
		// portrait object at its origin.
		CharacterModel.modelCreated-=characterLoaded;
		var playerIconTransform = GameObject.Find("CharacterPortraitTransform");
		STUtils.AddChild(playerIconTransform, character);
		character.transform.localPosition = Vector3.zero;
		
	}
	
	private void fetchTrophies()
	{
		// Setting syncing to false hides the async activity indicator.
		syncing = false;
		trophies = app.storeManager.accountStore.retrieveTrophies();
		// A null list and an empty list are handled the same way: the empty message is shown, the
		// count reads "0" and no scroller is built.
		if(trophies == null || trophies.Count == 0) {
			emptyCabinetMessage.text = StringsStore.Get("emptyTrophyCabinetMessage");
			trophiesCount.text = "0";
		}
		else {
			emptyCabinetMessage.text = string.Empty;
			trophiesCount.text = trophies.Count.ToString();
			setMenuData();
			// Twenty or more trophies complete an achievement; 19 does not.
			if(trophies.Count >= 20)app.storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.biggerCabinet");
		}
	}
	
	private void setPlayerWorldRank()
	{
		var playerRanks = app.storeManager.playerTourRankStore.loadPlayerRankFromDB(app.storeManager.accountStore.retrievePlayer());
		// The rank text is cleared when there is no stored rank or no current rank.
		if(playerRanks != null && playerRanks.current!= null && playerRank != null) playerRank.text = playerRanks.current.worldRank.ToString();
		else playerRank.text = string.Empty;
		
	}
	
	private void setMenuData()
	{
		if(trophies == null) return;
		menu = new OptimizedScroller(GameObject.Find ("Scroller"),false,6,false);
		var itemsData = new List<TrophyTileData>(trophies.Count);
		// Each trophy becomes one tile, in the order the store returned them.
		for(var i = 0; i < trophies.Count; i++) itemsData.Add(new TrophyTileData(trophies[i]));
		menu.setData(itemsData.ToArray());
		addTileListeners();
	}
	
	private void addTileListeners()
	{
		for(var i = 0; i < menu.itemRenderers.Count; i++) 
		{
			// The cast yields null if a renderer is not a TrophyItemRenderer, and the subscription
			// on the next line would then throw.
			var itemRenderer = menu.itemRenderers[i] as TrophyItemRenderer;
			itemRenderer.selected+=trophySelected;
		}
	}
	
	private void removeTileListeners()
	{
		if(menu != null)
		{
			for(var i = 0; i < menu.itemRenderers.Count; i++) 
			{
				var itemRenderer = menu.itemRenderers[i] as TrophyItemRenderer;
				itemRenderer.selected-=trophySelected;
			}
		}
	}
	
	private void trophySelected(TrophyTileData tileData)
	{
		showTrophyDetailPanel(tileData);
	}

	
	
	
	
	
	/// <summary>
	/// A set-only property whose value must be a bool, since the cast throws otherwise; true shows
	/// the async indicator and false hides it.
	/// </summary>
	private object syncing 
	{
		set 
		{
			_syncing = (bool)value;
			if((bool)value) app.showAsyncActivityIndicator();
			else app.hideAsyncActivityIndicator();
		}
	}
	
	private void navigateToRankingScene()
	{
		app.pushView("RankingScene");
	}
	
	private void viewOnline()
	{
		UnityEngine.Application.OpenURL("http://www.gamemaker.example/");
	}
	
	public override void start()
	{
		base.start();
		viewOnlineButton.OnClick += viewOnline;
		rankInfoButton.OnClick+=navigateToRankingScene;
		if(menu != null && menu.itemRenderers != null ) addTileListeners();
	}
	
	public override void stop()
	{
		removeTileListeners();
		viewOnlineButton.OnClick -= viewOnline;
		rankInfoButton.OnClick-=navigateToRankingScene;
		base.stop();
	}
	
	private void showTrophyDetailPanel(TrophyTileData tileData)
	{
		// The FadeTransition is added once and reused. The panel is activated before the fade, and
		// its collider, data and open flag are set when the fade begins.
		var fadeTransition = STUtils.AddComponentIfNotAdded(trophyDetailPanel.gameObject, typeof(FadeTransition)) as FadeTransition;
		trophyDetailPanel.gameObject.SetActive(true);
		trophyDetailPanel.trophyCabinet = this;
		trophyDetailPanel.app = app;
		fadeTransition.begin.addOnce(delegate() {
			trophyDetailPanel.gameObject.collider.enabled = true;
			trophyDetailPanel.setData(tileData);
			_isTrophyDeatilPanelOpen = true;
		});
		// Fades from 0 to 1 over 0.2 seconds.
		StartCoroutine(fadeTransition.transit(0,1,.2f,false));
	}
	
	private void hideTrophyDetaiPanel()
	{
		var fadeTransition = STUtils.AddComponentIfNotAdded(trophyDetailPanel.gameObject, typeof(FadeTransition)) as FadeTransition;
		// When the fade completes, the collider is disabled, the open flag is cleared and the
		// panel is deactivated, so a click cannot reach it during the fade out.
		fadeTransition.complete.addOnce(delegate() {
			trophyDetailPanel.gameObject.collider.enabled = false;
			_isTrophyDeatilPanelOpen = false;
			trophyDetailPanel.gameObject.SetActive(false);
		});
		StartCoroutine(fadeTransition.transit(1,0,.2f,false));
	}
	
	


	
	public override void handleBackButton()
	{
		// While the detail panel is open, back closes only the panel.
		if(_isTrophyDeatilPanelOpen) hideTrophyDetaiPanel();
		else app.popView();
	}
	
	public override void dispose()
	{
		// The scroller is disposed and cleared before base.dispose runs.
		if(menu != null)
		{
			menu.dispose();
			menu = null;
		}
		base.dispose();
	}
}
