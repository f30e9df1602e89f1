/*
 * Posts login credentials as a JSON hashtable to a single auth endpoint, for both sign-in and
 * account creation. The JsonRequest's completion and failure signals are routed to the parse
 * handlers. The two entry points differ only in the registration flag they pass to jsonAuthData.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

[Serializable]
public class GarteNoLogin
{
    private readonly string authUrl = "/api/tennistour/player/auth";

    /// <summary>
    /// Each send call creates a new request and overwrites this reference.
    /// </summary>
    private JsonRequest request;

    public virtual void sendLogin(string login, string password)
    {
        Hashtable hashtable = this.jsonAuthData(login, password, false);
        this.request = new JsonRequest();
        this.request.complete.add(this.parseResponse);
        this.request.failed.add(this.parseError);
        this.request.postRequest(this.authUrl, hashtable);
    }

    public virtual void createAccount(string email, string password)
    {
        Hashtable hashtable = this.jsonAuthData(email, password, true);
        this.request = new JsonRequest();
        this.request.complete.add(this.parseResponse);
        this.request.failed.add(this.parseError);
        this.request.postRequest(this.authUrl, hashtable);
    }

    /// <summary>
    /// The "method" value is fixed. The "register" key is added only when isRegistration is true,
    /// so a login body has three keys and a registration body has four.
    /// </summary>
    public virtual Hashtable jsonAuthData(string login, string password, bool isRegistration)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("method", "garteno");
        hashtable.Add("login", login);
        hashtable.Add("password", password);
        if (isRegistration)
        {
            hashtable.Add("register", true);
        }
        return hashtable;
    }

    public virtual void parseResponse(JsonData json)
    {
        // The value is converted with ToString and then int.Parse, so a non-numeric playerId
        // throws here.
        int num = int.Parse(json["playerId"].ToString());
        string text = json["displayName"].ToString();
    }

    public virtual void parseError(string error)
    {
        Debug.Log(error);
    }
}
