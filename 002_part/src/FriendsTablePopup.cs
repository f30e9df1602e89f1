/*
 * Shows friend tiles in a scroller and collects the friends the user chooses to follow, sending
 * them to the follow service when hidden. menuItems must be set before show. show builds the
 * scroller on its first call, loads the items and subscribes addToFollowList to each renderer's
 * selected signal. hide unsubscribes those handlers, sends the collected ids to followFriends in
 * one batch, then clears them. Each follow is also marked on the tile and friend and stored in the
 * account store straight away.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


[Serializable]
public class FriendsTablePopup : MonoBehaviour
{
	#region FIELD'S
	private FriendsTablePopup friendsTable;
	
	FadeTransition transition;
	
	OptimizedScroller menu;
	
	List<FriendTileData> _menuItems;
	
	GameObject scroller;
	
	List<string> friendList;	
	#endregion
	
	#region CONSTRUCTORS
	
	#endregion
	
	#region PROPERTIES
	
	public virtual List<FriendTileData> menuItems {
	    get { return _menuItems; }
	    set { _menuItems = value; }
	}
  
	
	#endregion
	
	#region METHODS
	
	public static FriendsTablePopup create() {
		FriendsTablePopup friendsTable = (FriendsTablePopup)STUtils.createObject("Components/FriendsTable", typeof(FriendsTablePopup));
		// show finds the scroller by the path "FriendsTablePopup/Scroller", so this name must
		// match.
		friendsTable.gameObject.name = "FriendsTablePopup";
		
		return friendsTable;
	}
	
	public virtual void Awake(){
		prepare();
	}
	
	public virtual void prepare(){
	}
	
	public virtual void show()
	{
		if(menu == null)
		{
			scroller = GameObject.Find("FriendsTablePopup/Scroller");
			menu = new OptimizedScroller(scroller , true , 6 , true );
		}
		
		menu.setData(menuItems.ToArray());
		menu.scrollToIndexInstantly(0);
		
		// Item renderers are reused across items, so listeners are attached to the renderers
		// rather than to the data.
		for(int i = 0 ; i < menu.itemRenderers.Count ; i++ )
			addListener( (FriendItemRenderer)menu.itemRenderers[i] );	
		
		gameObject.SetActive(true);
	}

	public virtual void showBegin()
	{
		gameObject.SetActive(true);
	}
	
	public virtual void showComplete(){}

	public virtual void hide()
	{
		gameObject.SetActive(false);
		
		// hide expects show to have run, since the scroller is only created there.
		for(int i = 0 ; i < menu.itemRenderers.Count ; i++ )
			removeListener( (FriendItemRenderer)menu.itemRenderers[i] );	
	
		// The follow request is sent only when at least one friend was added since the last hide.
		if(friendList != null && friendList.Count > 0 )
		{
			App.Instance().storeManager.garteNoService.followFriends(friendList);
			friendList.Clear();
		}
	}
	
	public virtual void hideBegin() {}
	
	public virtual void hideComplete()
	{
		gameObject.SetActive(false);
	}
	
	public virtual void Destroy()
	{
		dispose();
	}
	
	public virtual void dispose()
	{
		// Each tile's friend reference is cleared before the lists themselves are dropped.
		if(_menuItems != null)
		{
			clearMenuItems();
			_menuItems = null;
		}
		
		if(friendList != null)
		{
			friendList.Clear();
			friendList = null;
		}
	}
	
	//ADD THIS FRIEND TO THE LIST OF THINGS TO BE FOLLOWED.
	public virtual void addToFollowList(FriendTileData tile)
	{
		// The list is created on the first follow. Ids are not deduplicated here.
		if(friendList == null)
			friendList = new List<string>();
			
		friendList.Add(tile.playerId);
		tile.following = true;
		tile.stFriend.following = true;
		App.Instance().storeManager.accountStore.insertFollowedPlayer(tile.stFriend);
	}
	
	public virtual void addListener(FriendItemRenderer item)
	{
		item.selected.add(this.addToFollowList);
	}
	
	public virtual void removeListener(FriendItemRenderer item)
	{
		item.selected.remove(this.addToFollowList);
	}
	
	/// <summary>
	/// Clearing stFriend on each tile breaks its link to the friend object before the list is
	/// emptied.
	/// </summary>
	public virtual void clearMenuItems() {
		if(_menuItems != null) {
			for(int i = 0; i < this._menuItems.Count; i++)
			    _menuItems[i].stFriend = null;
			
			_menuItems.Clear();
		}
	}
	#endregion
}
