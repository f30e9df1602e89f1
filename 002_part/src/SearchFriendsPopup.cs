/*
 * Popup that searches for friends by the text in an input and lists the results in a child
 * FriendsTablePopup. A FadeTransition drives visibility: show enables the input controls as the
 * fade starts and hooks the search button only when it completes, while hide unhooks the button as
 * the fade out begins. Each search builds new success and failure signals, calls the server and
 * shows a wait indicator; either callback removes those listeners and hides the indicator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class SearchFriendsPopup : MonoBehaviour
{

    
    /// <summary>
    /// Recreated on every search and nulled by removeListeners, so null means no request is being
    /// listened for.
    /// </summary>
    private Signal1 success;

    private Signal1 failure;
  private tk2dUITextInput login;
  private FriendsTablePopup friendsTable;
  private CharacterModel maleCharacterModel;
  private CharacterModel femaleCharacterModel;	
  
  public Signal0 hideCompleted;
  
  public tk2dUIItem searchButtonClicked;

	private FadeTransition transition;

  public SearchFriendsPopup()
  {
    hideCompleted = new Signal0();
  }

  public static SearchFriendsPopup create()
  {
    return (SearchFriendsPopup)STUtils.createObject("Components/SearchFriends", typeof(SearchFriendsPopup));
  }

  public virtual void SetPortraitModels(CharacterModel mCharacterModel, CharacterModel fCharacterModel)
  {
    maleCharacterModel = mCharacterModel;
    femaleCharacterModel = fCharacterModel;
    // Also stored in FriendTileData's static fields, so these models apply to every tile built
    // afterwards, not only to this popup's tiles.
    FriendTileData.male = maleCharacterModel;
    FriendTileData.female = femaleCharacterModel;
  }

  public virtual void Awake()
  {
    prepare();
  }

  public virtual void prepare()
  {
    // GameObject.Find searches the whole scene by name, so the first active object named
    // EmailInput or SearchButton is used, wherever it sits.
    login = (tk2dUITextInput)GameObject.Find("EmailInput").GetComponent<tk2dUITextInput>();
    searchButtonClicked = (tk2dUIItem)GameObject.Find("SearchButton").GetComponent<tk2dUIItem>();
    transition = (FadeTransition)STUtils.AddComponentIfNotAdded(gameObject, typeof(FadeTransition));
  }

  public virtual void show()
  {
    gameObject.SetActive(true);
    ((SignalBase)transition.begin).addOnce(showBegin);
    ((SignalBase)transition.complete).addOnce(showComplete);
    StartCoroutine(transition.transit((float) 0, (float) 1, 0.1f, false));
  }

  public virtual void showBegin()
  {
    SearchFriendsPopup _this = this;
    _this.setInternalControlActive(true);
  }

  public virtual void showComplete()
  {
    // Hooked only after the fade in finishes, so clicks during the transition send nothing.
    searchButtonClicked.OnClick += sendSearchRequest;
  }

  public virtual void sendSearchRequest()
  {
    success = new Signal1(typeof (Hashtable));
    failure = new Signal1(typeof (string));
    ((SignalBase)success).add(searchSuccessFriendsCallback);
    ((SignalBase)failure).add(searchFailedFriendsCallback);
    // The same failure signal is passed for both failure arguments, so either one ends in
    // searchFailedFriendsCallback.
    Server.searchFriends(login.Text, success, failure, failure);
    App.Instance().showServerWaitIndicator();
  }

  private void searchSuccessFriendsCallback(Hashtable friends)
  {
	SearchFriendsPopup _this = this;
	removeListeners();
	
	if (friendsTable == null)
    {
      friendsTable = FriendsTablePopup.create();
      friendsTable.gameObject.transform.parent = gameObject.transform;
    }
    // A reused table is cleared so that results from an earlier search are not kept.
    if((object)(friendsTable.menuItems) == null) 
    	friendsTable.menuItems = new List<FriendTileData>();
    else
    	friendsTable.clearMenuItems();
    // The counter gives 1-based tile numbers through ++i and ends as the item count; for three
    // friends the tiles get 1, 2 and 3, and i is 3.
    int i = 0;
    
    foreach (object key in friends.Keys)
    {
        // Hashtable enumeration order is unspecified, so tile order need not match the server's
        // order; a value that is not an STFriend becomes a null friend.
        STFriend friend = friends[key] as STFriend;
        friendsTable.menuItems.Add(new FriendTileData(friend, ++i));
    }

    // Marks only the last tile, at index i - 1; with no results, nothing is marked.
    if (i > 0) friendsTable.menuItems[i - 1].hideLine = true;
    friendsTable.show();
	
    _this.setInternalControlActive(false);
	App.Instance().hideServerWaitIndicator();
  }
  
	private void searchFailedFriendsCallback(string error)
    {
      SearchFriendsPopup _this = this;
      App.Instance().hideServerWaitIndicator();
      _this.removeListeners();
	  App.Instance().messagePopup.show(StringsStore.Get("fetchFriendsError"));
    }
  
     private void removeListeners()
    {
      if (success != null)
      {
        ((SignalBase)success).remove(searchSuccessFriendsCallback);
        success = null;
      }
      if (failure != null)
      {
        ((SignalBase)failure).remove(searchFailedFriendsCallback);
        failure = null;
      }
    }
  
  public virtual void hide()
  {
    ((SignalBase)transition.begin).addOnce(hideBegin);
    ((SignalBase)transition.complete).addOnce(hideComplete);
    StartCoroutine(transition.transit((float) 1, (float) 0, 0.1f, false));
    // The results table is hidden along with the popup but kept for reuse on the next search.
    if (friendsTable != null && friendsTable.gameObject.active) friendsTable.hide();
  }
  
  public virtual void hideAndDestroy()
  {
    ((SignalBase)transition.begin).addOnce(hideBegin);
    ((SignalBase)transition.complete).addOnce(hideCompleteAndDestroy);
    StartCoroutine(transition.transit((float) 1, (float) 0, 0.1f, false));
  }

  public virtual void hideBegin()
  {
    searchButtonClicked.OnClick -= sendSearchRequest;
  }

  public virtual void hideComplete()
  {
    gameObject.SetActive(false);
    hideCompleted.dispatch();
  }

  public virtual void hideCompleteAndDestroy()
  {
    if (friendsTable != null && friendsTable.gameObject.active) friendsTable.hide();
    Destroy(gameObject);
  }

  private void setInternalControlActive(bool setActive)
  {
    login.gameObject.SetActive(setActive);
    searchButtonClicked.gameObject.SetActive(setActive);
  }

  /// <summary>
  /// Drops the pending server listeners and the table's items, and clears hideCompleted subscribers
  /// so nothing fires after destruction.
  /// </summary>
  public virtual void OnDestroy()
  {
    SearchFriendsPopup _this = this;
    if (searchButtonClicked != null) searchButtonClicked = null;
	_this.removeListeners();
	if (friendsTable != null)	
	{
		friendsTable.clearMenuItems();
		friendsTable.menuItems = null;
	}
	hideCompleted.removeAll();
  }
}
