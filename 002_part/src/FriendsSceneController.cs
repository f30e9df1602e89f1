/*
 * Builds the friends screen. prepare finds the social buttons and scroller, requests male and
 * female portrait thumbnails, and asks garteNoService for the followed-friends list. When the
 * server replies, friendsListReceivedFromServer clears the in-progress flag and
 * fetchFollowingListDB reloads followed players from accountStore. Those players become
 * PlayerRankTileData rows in the OptimizedScroller, and the scroller is hidden when there are
 * none. Social buttons go through one lazily created SocialController, whose post-login callback
 * asks the chosen service to follow friends and, on success, fetches again from the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FriendsSceneController : ViewContainer
{
	private Server stickTennisScript;
	/// <summary>
	/// Followed players as last read from accountStore; null until the first load, and a null or
	/// empty list hides the scroller.
	/// </summary>
	public List<STFriend> following;
	public GameObject friendsTable;
	private SocialController socialController;
	public tk2dUIItem garteNoButton;
	public tk2dUIItem facebookButton;
	public tk2dUIItem googlePlusButton;
	public tk2dUIItem gameCenterButton;
	private OptimizedScroller menu;
	/// <summary>
	/// Backing list for menuItems: one tile per followed player, rebuilt in place by
	/// populateMenuItems and nulled by dispose.
	/// </summary>
	private List<PlayerRankTileData> _menuItems;
	private GameObject friendPanel;
	private GameObject scroller;
	private SearchFriendsPopup searchFriendPopup;
	private CharacterModel maleCharacterModel;
	private CharacterModel femaleCharacterModel;
	/// <summary>
	/// Set while a server fetch is pending. It makes fetchFriendsFromServer ignore repeat calls and
	/// makes fetchFollowingListDB do nothing until the reply arrives.
	/// </summary>
	private bool fetchingFriendsFromServerInProgress;
	/// <summary>
	/// Service from the last button click or login. onFriendsFollowed uses it to unsubscribe, and
	/// dispose checks its type to decide whether the social controller is torn down.
	/// </summary>
	private SocialService selectedService;

	public override void prepare()
	{
		base.prepare();
		this.friendsTable = GameObject.Find("FriendsTable");
		this.garteNoButton = GameObject.Find("SocialPanel/GarteNoButton").GetComponent<tk2dUIItem>();
		this.facebookButton = GameObject.Find("SocialPanel/FacebookButton").GetComponent<tk2dUIItem>();
		this.googlePlusButton = GameObject.Find("SocialPanel/GooglePlusButton").GetComponent<tk2dUIItem>();
		this.gameCenterButton = GameObject.Find("SocialPanel/GameCenterButton").GetComponent<tk2dUIItem>();
		this.gameCenterButton.gameObject.SetActive(false);
		// Game Center and Google Plus are hidden, but their click handlers are still wired in
		// start and removed in stop.
		this.googlePlusButton.gameObject.SetActive(false);
		// Game Center and Google Plus are hidden, so the GarteNo button takes over the Google
		// Plus button's x position to close the gap.
		float num = this.googlePlusButton.gameObject.transform.localPosition.x;
		Vector3 vector = this.garteNoButton.gameObject.transform.localPosition;
		vector.x = num;
		this.garteNoButton.gameObject.transform.localPosition = vector;
		this.scroller = GameObject.Find("FriendsTable/Scroller");
		this.menu = new OptimizedScroller(this.scroller, true, 7, true);
		// The scroller stays hidden until populateFollowedPlayers finds at least one followed
		// player.
		this.scroller.SetActive(false);
		// The handler is attached before thumbnail creation starts. maleAndFemaleCharacterLoaded
		// removes it again and sets prepared once the models arrive.
		CharacterModel.modelCreatedMultiple += this.maleAndFemaleCharacterLoaded;
		// Index 0 is the male config and index 1 the female one; maleAndFemaleCharacterLoaded
		// reads the returned models in the same order.
		CommonPlayerConfig[] array = new CommonPlayerConfig[2];
		CommonPlayerConfig commonPlayerConfig = new CommonPlayerConfig();
		commonPlayerConfig.female = false;
		array[0] = commonPlayerConfig;
		CommonPlayerConfig commonPlayerConfig2 = new CommonPlayerConfig();
		commonPlayerConfig2.female = true;
		array[1] = commonPlayerConfig2;
		CharacterModel.createThumbAsync(array, new string[2]
		{
			CharacterModel.model3_thumb,
			CharacterModel.model3_thumb
		});
		this.fetchFriendsFromServer();
		this.app.removeAllLoginHandlers();
	}

	/// <summary>
	/// Only one server fetch runs at a time, so the activity indicator and the
	/// onFriendsListReceived handler are added once per fetch. friendsListReceivedFromServer undoes
	/// both.
	/// </summary>
	private void fetchFriendsFromServer()
	{
		if (!this.fetchingFriendsFromServerInProgress)
		{
			this.fetchingFriendsFromServerInProgress = true;
			this.app.showAsyncActivityIndicator();
			this.app.storeManager.garteNoService.onFriendsListReceived += this.friendsListReceivedFromServer;
			this.app.storeManager.garteNoService.fetchFollowedFriends();
		}
	}

	/// <summary>
	/// start and stop are also wired to socialController's onStart and onStop, so they can run more
	/// than once per view; start takes each button handler off before adding it, so a repeated start
	/// does not stack them, and stop unsubscribes the buttons without null checks.
	/// </summary>
	public override void start()
	{
		base.start();
		if (this.garteNoButton != null)
		{
			this.garteNoButton.OnClick -= this.garteNoButtonClick;
			this.garteNoButton.OnClick += this.garteNoButtonClick;
		}
		if (this.facebookButton != null)
		{
			this.facebookButton.OnClick -= this.facebookButtonClick;
			this.facebookButton.OnClick += this.facebookButtonClick;
		}
		if (this.googlePlusButton != null)
		{
			this.googlePlusButton.OnClick -= this.googlePlusButtonClick;
			this.googlePlusButton.OnClick += this.googlePlusButtonClick;
		}
		if (this.gameCenterButton != null)
		{
			this.gameCenterButton.OnClick -= this.gameCenterButtonClick;
			this.gameCenterButton.OnClick += this.gameCenterButtonClick;
		}
	}

	public override void stop()
	{
		base.stop();
		this.garteNoButton.OnClick -= this.garteNoButtonClick;
		this.facebookButton.OnClick -= this.facebookButtonClick;
		this.googlePlusButton.OnClick -= this.googlePlusButtonClick;
		this.gameCenterButton.OnClick -= this.gameCenterButtonClick;
	}

	/// <summary>
	/// Back first closes a visible search popup and stays on this view. Only with no popup showing
	/// does it tear down the social controller and pop the view.
	/// </summary>
	public override void handleBackButton()
	{
		if (this.searchFriendPopup != null && this.searchFriendPopup.gameObject.active)
		{
			this.searchFriendPopup.hide();
			return;
		}
		this.removeSocialControllerHandler();
		this.app.popView();
	}

	/// <summary>
	/// Reads followed players from local storage, not the server. It is skipped while a server
	/// fetch is pending because the reply handler calls it again once the flag is cleared.
	/// </summary>
	public virtual void fetchFollowingListDB()
	{
		if (!this.fetchingFriendsFromServerInProgress)
		{
			if (this.following != null)
			{
				this.following.Clear();
			}
			this.following = this.app.storeManager.accountStore.loadFollowedPlayers();
			this.populateFollowedPlayers();
		}
	}

	private void populateFollowedPlayers()
	{
		if (this.following == null || this.following.Count == 0)
		{
			this.scroller.SetActive(false);
		}
		else
		{
			this.scroller.SetActive(true);
			this.setMenuItems();
			this.setMenuData();
		}
	}

	/// <summary>
	/// Detaches itself and the start/stop hooks first, so one login triggers it once.
	/// FacebookService, GameCenterService and GooglePlayService are then asked to follow friends,
	/// with onFriendsFollowed waiting for the result. Any other service just hides the wait
	/// indicator. The checks compare exact types, so a subclass of those services takes the else
	/// path.
	/// </summary>
	public virtual void postLoginhandler(SocialService selectedService, object obj)
	{
		if (this.socialController != null)
		{
			this.socialController.onPostLogin -= this.postLoginhandler;
			this.socialController.onStart -= this.start;
			this.socialController.onStop -= this.stop;
		}
		this.selectedService = selectedService;
		if (selectedService.GetType() == typeof(FacebookService) || selectedService.GetType() == typeof(GameCenterService) || selectedService.GetType() == typeof(GooglePlayService))
		{
			selectedService.onFriendsFollowed += this.onFriendsFollowed;
			selectedService.fetchFriends();
		}
		else
		{
			this.app.hideServerWaitIndicator();
		}
		// For a non-GarteNo login that returns an STPlayer, a player id differing from the stored
		// account resets the followers timestamp and completes sign-in, passing whether the player
		// has no avatar. A matching id only updates the stored display name.
		if (selectedService.GetType() != typeof(GarteNoService) && obj.GetType() == typeof(STPlayer))
		{
			STPlayer sTPlayer = (STPlayer)obj;
			if (sTPlayer.playerId != this.app.storeManager.accountStore.retrievePlayer().playerId)
			{
				this.app.storeManager.garteNoService.resetFetchFollowersTimeStamp();
				this.app.signInCompletedSuccessfully(sTPlayer, sTPlayer.avatar == null);
				this.app.hideServerWaitIndicator();
			}
			else
			{
				this.app.storeManager.accountStore.updatePlayerDisplayName(sTPlayer.displayName);
			}
		}
	}

	/// <summary>
	/// The controller is created on the first click and reused after that. start, stop and
	/// postLoginhandler are hooked before it runs the login; postLoginhandler and
	/// removeSocialControllerHandler take them off again.
	/// </summary>
	private void socialServiceButtonClick(SocialService selectedService)
	{
		if (this.socialController == null)
		{
			this.socialController = new SocialController();
		}
		this.selectedService = selectedService;
		this.socialController.onStart += this.start;
		this.socialController.onStop += this.stop;
		this.socialController.onPostLogin += this.postLoginhandler;
		this.socialController.socialServiceButtonClick(selectedService, this.app);
	}

	/// <summary>
	/// Until the player is logged in to GarteNo the button starts that login; after that it opens
	/// friend search, reusing one popup parented under this view.
	/// </summary>
	private void garteNoButtonClick()
	{
		if (!this.app.storeManager.garteNoService.isLoggedIn())
		{
			this.socialServiceButtonClick(this.app.storeManager.garteNoService);
			return;
		}
		if (this.searchFriendPopup == null)
		{
			this.searchFriendPopup = SearchFriendsPopup.create();
			this.searchFriendPopup.hideCompleted += this.searchFriendPopupHidden;
			this.searchFriendPopup.gameObject.transform.parent = this.gameObject.transform;
		}
		this.searchFriendPopup.SetPortraitModels(this.maleCharacterModel, this.femaleCharacterModel);
		this.searchFriendPopup.show();
	}

	private void facebookButtonClick()
	{
		this.socialServiceButtonClick(this.app.storeManager.facebookService);
	}

	private void googlePlusButtonClick()
	{
		this.socialServiceButtonClick(this.app.storeManager.googlePlayService);
	}

	private void gameCenterButtonClick()
	{
		this.socialServiceButtonClick(this.app.storeManager.gameCenterService);
		// The Game Center path is the only one that shows the server wait indicator here;
		// postLoginhandler or onFriendsFollowed hides it later.
		this.app.showServerWaitIndicator();
	}

	/// <summary>
	/// start re-wires the buttons, and its remove-then-add keeps one handler per button. The
	/// indicator is hidden and this handler detached from the service. Only a successful follow
	/// starts a server refetch, which then reloads the list.
	/// </summary>
	public virtual void onFriendsFollowed(bool followed)
	{
		this.start();
		this.app.hideServerWaitIndicator();
		this.selectedService.onFriendsFollowed -= this.onFriendsFollowed;
		if (followed)
		{
			this.fetchFriendsFromServer();
		}
	}

	/// <summary>
	/// Releases the scroller, the tiles, a pending server-list handler and any search popup.
	/// </summary>
	public override void dispose()
	{
		base.dispose();
		if (this.menu != null)
		{
			this.menu.dispose();
			this.menu = null;
		}
		if (this.menuItems != null)
		{
			this.menuItems.Clear();
			this.menuItems = null;
		}
		this.app.storeManager.garteNoService.onFriendsListReceived -= this.friendsListReceivedFromServer;
		if (this.searchFriendPopup != null)
		{
			UnityEngine.Object.Destroy(this.searchFriendPopup.gameObject);
			this.searchFriendPopup = null;
		}
		// A GarteNo login keeps its social controller when the view is disposed; any other
		// service, or none, has it torn down.
		if (this.selectedService == null || (this.selectedService != null && this.selectedService.GetType() != typeof(GarteNoService)))
		{
			this.removeSocialControllerHandler();
		}
	}

	/// <summary>
	/// Does nothing when no controller exists, so the calls from handleBackButton and dispose can
	/// overlap. Otherwise it detaches the three handlers before disposing the controller, and it
	/// also forgets the selected service.
	/// </summary>
	public virtual void removeSocialControllerHandler()
	{
		if (this.socialController != null)
		{
			this.socialController.onPostLogin -= this.postLoginhandler;
			this.socialController.onStart -= this.start;
			this.socialController.onStop -= this.stop;
			this.socialController.dispose();
			this.socialController = null;
			this.selectedService = null;
		}
	}

	/// <summary>
	/// The received list is not used directly; the reply only signals that local storage is
	/// current. The flag is cleared first because fetchFollowingListDB returns early while it is
	/// set.
	/// </summary>
	private void friendsListReceivedFromServer(List<STFriend> friends)
	{
		this.fetchingFriendsFromServerInProgress = false;
		this.app.storeManager.garteNoService.onFriendsListReceived -= this.friendsListReceivedFromServer;
		this.fetchFollowingListDB();
		this.app.hideAsyncActivityIndicator();
	}

	public virtual List<PlayerRankTileData> menuItems
	{
		get
		{
			return this._menuItems;
		}
		set
		{
			this._menuItems = value;
		}
	}

	/// <summary>
	/// selectedPlayerIndex is fixed at 0, so the scroll only happens when menuItems is non-empty,
	/// which populateFollowedPlayers already guarantees before calling here.
	/// </summary>
	private void setMenuData()
	{
		int selectedPlayerIndex = 0;
		this.menu.setData(this.menuItems.ToArray());
		if (selectedPlayerIndex < this.menuItems.Count)
		{
			this.menu.scrollToIndexInstantly(selectedPlayerIndex);
		}
	}

	/// <summary>
	/// Models arrive in request order, male then female. Both are kept inactive and shared through
	/// the static PlayerRankTileData fields and, later, with the search popup.
	/// </summary>
	private void maleAndFemaleCharacterLoaded(CharacterModel[] character)
	{
		CharacterModel.modelCreatedMultiple -= this.maleAndFemaleCharacterLoaded;
		this.maleCharacterModel = character[0];
		this.maleCharacterModel.gameObject.SetActive(false);
		this.femaleCharacterModel = character[1];
		this.femaleCharacterModel.gameObject.SetActive(false);
		PlayerRankTileData.male = this.maleCharacterModel;
		PlayerRankTileData.female = this.femaleCharacterModel;
		this.prepared = true;
	}

	/// <summary>
	/// Expects following to be non-null. Each tile is built with -1 as its second argument, and
	/// only the last tile gets hideLine. Example: three players give tiles 0 to 2 and i ends at 3,
	/// so tile 2 hides its line; with no players i stays 0 and no tile is touched.
	/// </summary>
	private void populateMenuItems()
	{
		if (this._menuItems == null)
		{
			this._menuItems = new List<PlayerRankTileData>();
		}
		this._menuItems.Clear();
		int i = 0;
		for (; i < this.following.Count; i++)
		{
			this._menuItems.Add(new PlayerRankTileData(this.following[i], -1));
		}
		if (i > 0)
		{
			int index = i - 1;
			this._menuItems[index].hideLine = true;
		}
	}

	/// <summary>
	/// Any existing search popup is destroyed after the rebuild, so the next GarteNo click creates
	/// a fresh one.
	/// </summary>
	public virtual void setMenuItems()
	{
		this.populateMenuItems();
		if (this.searchFriendPopup != null)
		{
			UnityEngine.Object.Destroy(this.searchFriendPopup.gameObject);
			this.searchFriendPopup = null;
		}
	}

	public override void returnFromBackground()
	{
		if (this.socialController != null)
		{
			this.socialController.returnFromBackground();
		}
	}

	/// <summary>
	/// The hidden popup is destroyed rather than kept, and followed players are reloaded from local
	/// storage.
	/// </summary>
	private void searchFriendPopupHidden()
	{
		UnityEngine.Object.Destroy(this.searchFriendPopup.gameObject);
		this.searchFriendPopup = null;
		this.fetchFollowingListDB();
	}
}
