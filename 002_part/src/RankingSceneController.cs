/*
 * Shows the tour ranking table as a centred list of RankTileData built from the tour ranks
 * dictionary; the scroller stays hidden until ranks exist. After using the fetched tour ranks,
 * prepare gets the friend ranking, online through the ranking service and otherwise from the
 * stored copy. The list is then rebuilt from tourRanks when both the ranking's world players and
 * the tour ranks are non-empty. A row's detail click swaps the table for a graph popup, and the
 * help button opens a description popup; back closes whichever popup is open before leaving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class RankingSceneController : ViewContainer
{
		public GameObject rankTable;
		public tk2dUIItem helpButton;
	
		private Server stickTennisScript;
		private STPlayerLocalizedRank playerLocalizedRank;
		private CenteredList menu;
	
		private List<RankTileData> _menuItems;
	
		private GameObject scroller;
		private GraphPopup graphPopup;
		private RankingDescription rankingDescriptionPopup;
		/// <summary>
		/// True from a help click until that popup reports it was dismissed; handleBackButton
		/// checks it before the graph popup.
		/// </summary>
		private bool isPopupShowing;
		
		private SocialController socialController;
		
		private Dictionary<int, object> tourRanks;

		/// <summary>
		/// List index of the "user" tile, set in setMenuItems as its rank key minus 1; it stays 0
		/// until such a tile is found.
		/// </summary>
		private int position;

		public override void prepare()
		{
			base.prepare();
		
			rankTable = GameObject.Find("RankTable");
			this.helpButton = (GameObject.Find("HelpButton")).GetComponent("tk2dUIItem") as tk2dUIItem;
		
			scroller = GameObject.Find("RankTable/Scroller");
		
			(GameObject.Find("RankTable/Headings/DisplayName")).GetComponent<tk2dTextMesh>().text = StringsStore.Get("name");

			menu = new CenteredList(this.scroller);
			scroller.SetActive(false);
			UnityScript.Lang.Array rankItems = new UnityScript.Lang.Array();
		
			// A static event, so the subscription outlives this view unless dispose removes it.
			RankItemRenderer.onDetailClicked += createGraphPopUp;
		
			tourRanks = app.storeManager.tourService.fetchTourRanks();
			if(tourRanks != null && tourRanks.Count > 0)
			{	
				//Scroller should only be displayed If tour ranks are available	
				scroller.SetActive(true);
				setMenuItems();
				this.setMenuData();

			}
			// The server's tables are fetched online; offline the stored ones are read.
			if(NetAvailabiltyService.isAvailable) fetchFriendList();
			else fetchFriendListDB();
		}

		public override void start()
		{
			base.start();
		
			if(this.helpButton!=null){
				this.helpButton.OnClick += this.helpButtonClick;
			}
		}

		public override void stop()
		{
			base.stop();
			if(this.helpButton!=null){
				this.helpButton.OnClick -= this.helpButtonClick;
			}
		}

		public override void handleBackButton()
		{
			//close the popup if on the view container
			if(this.isPopupShowing) {
				this.rankingDescriptionPopup.hidePopup();
			} else if((this.graphPopup!=null) && (this.graphPopup.gameObject.active)) {
				this.graphPopup.hide();
				this.rankTable.gameObject.SetActive(true);
				this.helpButton.gameObject.SetActive(true);
			} else {
				this.app.popView();
			}
		}

		public virtual void fetchFriendList()
		{
			this.app.storeManager.rankingService.onFriendsListFetched += this.onFriendsListFetched;
			this.app.storeManager.rankingService.fetchFriendList();
		}

		public virtual void onFriendsListFetched(STPlayerLocalizedRank playerRank)
		{
			this.app.storeManager.rankingService.onFriendsListFetched -= this.onFriendsListFetched;
			if(playerRank != null) {
				this.playerLocalizedRank = playerRank;
				this.populatePlayerRanks(playerLocalizedRank.world.players, playerLocalizedRank.world.week);
			} else {
				// A null result falls back to the stored ranking.
				this.fetchFriendListDB();
			}
			this.app.hideAsyncActivityIndicator();
		}

		public virtual void fetchFriendListDB()
		{
			playerLocalizedRank = this.app.storeManager.playerLocalizedRankStore.retrievePlayerRanking();
			// Assumes the stored ranking and its world data are present.
			this.populatePlayerRanks(playerLocalizedRank.world.players, playerLocalizedRank.world.week);
		}

		private void populatePlayerRanks(UnityScript.Lang.Array players, int week)
		{
			// The scroller is hidden when either the players or the tour ranks are empty;
			// otherwise the tiles are rebuilt from tourRanks. setMenuItems clears the list first,
			// so building again after prepare does not duplicate rows.
			if(players == null || players.Count == 0 || tourRanks == null || tourRanks.Count == 0) {
				scroller.SetActive(false); 
			} else {
				scroller.SetActive(true);
				setMenuItems();
				this.setMenuData();
			}
		}
	
		private void createGraphPopUp()
		{
			this.rankTable.gameObject.SetActive(false);
			// Built once with the last two seasons' stats and the current season id, then shown
			// again on later clicks; the table stays hidden until handleBackButton restores it.
			if(graphPopup == null) {
				graphPopup = GraphPopup.create(true, app.storeManager.progressStore.getPlayerLastTwoSeasonsStats(),app.storeManager.tourService.getCurrentSeasonId());
				graphPopup.helpButtonPressed += helpButtonClick;
			}else{
				graphPopup.show();
			}
		}

		public override void dispose()
		{
			base.dispose();

			if(menu != null)
			{
				menu.dispose();
				menu = null;
			}

			if(_menuItems != null)
			{
				_menuItems.Clear();
				_menuItems = null;
			}
			RankItemRenderer.onDetailClicked -= createGraphPopUp;
			app.storeManager.rankingService.onFriendsListFetched -= onFriendsListFetched;
		}
	
		public virtual List<RankTileData> menuItems
		{
			get { return _menuItems; }
			set { _menuItems = value; }
		}

		private void setMenuData()
		{
			menu.setData(this.menuItems.ToArray());
			if(position > 0 && position < menuItems.Count)
			{
				// Scrolls to three rows above the user, so a user at rank 10 has position 9 and
				// scrolls to index 6; position 0 and values at or past the count skip the scroll.
				menu.autoScrollToIndex(position -3); 
			}
		}

		public virtual void setMenuItems()
		{
			if(_menuItems == null) _menuItems = new List<RankTileData>();
			_menuItems.Clear();
			// Each key is a rank number whose value is cast with as, so a value that is not a
			// List<TournamentResult> reaches the tile as null; tiles follow the dictionary's
			// enumeration order.
			foreach(int player in tourRanks.Keys)
			{
				var data = new RankTileData(tourRanks[player] as List<TournamentResult>, player);
				if(object.Equals(data.id, "user"))
				{
					position = player - 1;
				}
				_menuItems.Add(data);
			}
		}
		
		public override void returnFromBackground(){
			if (socialController != null)
				socialController.returnFromBackground();
		}

		private void helpButtonClick()
		{
			isPopupShowing = true;
			rankingDescriptionPopup = RankingDescription.create(this.app.storeManager.accountStore.playerAccount.toPlayerConfig());
			// Each click creates a new popup, and its dismissal clears the flag again.
			rankingDescriptionPopup.popupDismissed += (() => isPopupShowing = false);
		}
}
