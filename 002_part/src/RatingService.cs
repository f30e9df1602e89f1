/*
 * Downloads a JSON array of rating configs and picks the entry whose "store" is "google". It then
 * rewrites RatingStore with one RatingConfig per version key, with show set only when the value is
 * "on". Only one download runs at a time, because a non-null ratingRequest blocks new calls. Every
 * outcome handler detaches the listeners, clears the request and fires either
 * ratingDownloadComplete or ratingDownloadFailed. A not-changed reply counts as completion and
 * leaves the store untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RatingService
{
    [NonSerialized]
    private const string ratingUrl = "http://static.ratings.example/db/tour/rating.json";
    private RatingStore store;
    public Signal0 ratingDownloadComplete;
    public Signal0 ratingDownloadFailed;
    private Downloader ratingRequest;

    public RatingService(RatingStore store)
    {
        this.ratingDownloadComplete = new Signal0();
        this.ratingDownloadFailed = new Signal0();
        this.store = store;
        this.ratingRequest = null;
    }

    /// <summary>
    /// updatedSince is passed to the Downloader, which may report notChanged instead of returning
    /// content. Calls made while a download is pending are ignored, not queued.
    /// </summary>
    public virtual void getRatingDetails(DateTime updatedSince)
    {
        if (this.ratingRequest != null)
        {
            return;
        }
        this.ratingRequest = new Downloader();
        this.ratingRequest.complete.add(this.ratingLoaded);
        this.ratingRequest.notChanged.add(this.ratingNotChanged);
        this.ratingRequest.failed.add(this.ratingLoadFailed);
        this.ratingRequest.download(RatingService.ratingUrl, null, updatedSince, false);
    }

    private void ratingLoaded(string ratingDetails)
    {
        // Listeners must be removed before ratingRequest is cleared, because removeListeners does
        // nothing once the reference is null.
        this.removeListeners();
        SimpleJSON.JSONArray jsonArray = (SimpleJSON.JSONArray)SimpleJSON.JSON.Parse(ratingDetails);
        SimpleJSON.JSONClass jsonClass = null;
        if (jsonArray != null)
        {
            try
            {
                // The only assignment to jsonClass is followed by break. If an element or its
                // "versions" value fails to cast, the catch logs the error and jsonClass stays
                // null, so the store is not touched.
                foreach (SimpleJSON.JSONClass jsonClass2 in jsonArray)
                {
                    string text = (string)jsonClass2["store"];
                    if (text == "google")
                    {
                        jsonClass = (SimpleJSON.JSONClass)jsonClass2["versions"];
                        break;
                    }
                }
            }
            catch (Exception error)
            {
                GAManager.logError(error.ToString());
                Debug.LogError(error);
            }
        }
        // The store is cleared only when a google versions object was found; otherwise the earlier
        // configs remain, yet completion is still dispatched. For example,
        // {"1.2":"on","1.3":"off"} stores two configs: 1.2 shown and 1.3 hidden.
        if (jsonArray != null && jsonClass != null)
        {
            this.store.clear();
            foreach (KeyValuePair<string, SimpleJSON.JSONNode> keyValuePair in jsonClass)
            {
                RatingConfig ratingConfig = new RatingConfig();
                ratingConfig.version = keyValuePair.Key;
                string text2 = (string)keyValuePair.Value;
                ratingConfig.show = (text2 == "on");
                this.store.store(ratingConfig);
            }
        }
        this.ratingRequest = null;
        this.ratingDownloadComplete.dispatch();
    }

    private void ratingNotChanged()
    {
        this.removeListeners();
        this.ratingRequest = null;
        this.ratingDownloadComplete.dispatch();
    }

    private void ratingLoadFailed()
    {
        this.removeListeners();
        this.ratingRequest = null;
        this.ratingDownloadFailed.dispatch();
    }

    private void removeListeners()
    {
        if (this.ratingRequest == null)
        {
            return;
        }
        this.ratingRequest.complete.remove(this.ratingLoaded);
        this.ratingRequest.failed.remove(this.ratingLoadFailed);
        this.ratingRequest.notChanged.remove(this.ratingNotChanged);
    }

    /// <summary>
    /// Detaches from any pending download, empties and drops both public signals, and releases the
    /// store reference.
    /// </summary>
    public virtual void dispose()
    {
        this.removeListeners();
        if (this.ratingDownloadComplete != null)
        {
            this.ratingDownloadComplete.removeAll();
            this.ratingDownloadComplete = null;
        }
        if (this.ratingDownloadFailed != null)
        {
            this.ratingDownloadFailed.removeAll();
            this.ratingDownloadFailed = null;
        }
        this.store = null;
    }
}
