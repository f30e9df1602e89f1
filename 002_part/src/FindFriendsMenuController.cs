/*
 * Fetches the player's friend list when a tab item is clicked. prepare finds the tab item and a
 * StickTennis object in the scene; start subscribes the click to the fetch and stop removes it, so
 * prepare must run before start. The request goes to the server only if a StickTennis object was
 * found, and each outcome is routed through its own signal to a handler that reads or logs it.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class FindFriendsMenuController : ViewContainer {
    StickTennis stickTennisScript;
    public tk2dUIItem findFriend;

    public override void prepare() {
        base.prepare ();
        findFriend = GameObject.Find("FindFriendTab").GetComponent<tk2dUIItem>();
        stickTennisScript = Object.FindObjectOfType<StickTennis>();
    }
    
    public virtual void fetchFriendList()
    {
        // Three signals carry success, failure and error results, each bound to its matching
        // handler before the server call.
        if (stickTennisScript != null) {
            Signal1 callBack = new Signal1(typeof(PlayerConfig));
            Signal1 callBackFailed = new Signal1 (typeof(string));
            Signal1 errorCallback = new Signal1(typeof(string));            

            callBack.add(fetchFriendListSuccess);
            callBackFailed.add (fetchFriendListFailed);
            errorCallback.add (fetchFriendListError);

            Server.fetchPlayerFriends (callBack, callBackFailed, errorCallback);
        } 
    }
    
    public virtual void fetchFriendListSuccess (System.Object obj)
    {
        // The success payload is cast to a Hashtable keyed by string, so a different payload type
        // throws an InvalidCastException here.
        Hashtable friends = (Hashtable)obj;
        foreach (String friendKey in friends.Keys) {
            STFriend potentialFriend = (STFriend)friends[friendKey];
        }
    }
    
    public virtual void fetchFriendListError (String error)
    {
        Debug.LogError (error);
    }
    
    public virtual void fetchFriendListFailed (STPlayer player)
    {
        Debug.LogError("GameCenter Login Conflict" + player.playerId);
    }

    public override void start() {
        base.start ();
        findFriend.OnClick += this.fetchFriendList;
    }

    public override void stop() {
        base.stop ();
        // Removing the same handler added in start keeps repeated start and stop cycles from
        // stacking click subscriptions.
        findFriend.OnClick -= this.fetchFriendList;
    }

    public override void dispose() {
        base.dispose();
    }

    public override void handleBackButton() {
        app.popView();
    }
}
