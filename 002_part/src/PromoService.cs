/*
 * Downloads the promo list and refills the PromoStore with the entries listed under the store
 * named google. getPromos runs at most one download at a time: promosRequest is non-null while a
 * request is outstanding. Each of the three Downloader outcomes removes the listeners, clears the
 * field, and dispatches promosComplete when the list loaded or was unchanged, or promosFailed when
 * the download failed.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class PromoService
{
    [NonSerialized]
    private const string promosUrl = "http://static.promos.example/db/sticktennistour/promos/promos.json";

    private PromoStore store;

    public Signal0 promosComplete;

    public Signal0 promosFailed;

    private Downloader promosRequest;

    public PromoService(PromoStore store)
        :
        base()
    {
        this.promosComplete = new Signal0();
        this.promosFailed = new Signal0();
        this.store = store;
        this.promosRequest = null;
    }

    public virtual void getPromos(DateTime updatedSince)
    {
        // A call made while a request is pending is ignored; the caller gets the result from that
        // request's signals.
        if (this.promosRequest != null)
        {
            return;
        }
        this.promosRequest = new Downloader();
        this.promosRequest.complete.add(this.promosLoaded);
        this.promosRequest.notChanged.add(this.promosNotChanged);
        this.promosRequest.failed.add(this.promosLoadFailed);
        // The updatedSince date goes along with the request, and a notChanged answer is treated as
        // success without touching the store.
        this.promosRequest.download(promosUrl, null, updatedSince, false);
    }

    private void promosLoaded(string promos)
    {
        this.removeListeners();
        // Expects a top-level array of objects, each holding a store name and a promos array.
        SimpleJSON.JSONArray jsonStoreObj = (SimpleJSON.JSONArray)SimpleJSON.JSON.Parse(promos);
        SimpleJSON.JSONArray googleAdsArr = null;
        SimpleJSON.JSONClass promoStore = null;
        if (jsonStoreObj != null)
        {
            try
            {
                System.Collections.IEnumerator storeEnumerator = UnityRuntimeServices.GetEnumerator(jsonStoreObj);
                while (storeEnumerator.MoveNext())
                {
                    promoStore = (SimpleJSON.JSONClass)storeEnumerator.Current;
                    string store = promoStore["store"];
                    UnityRuntimeServices.Update(storeEnumerator, promoStore);
                    // Stops at the first entry whose store is google; other entries are skipped.
                    if (store == "google")
                    {
                        googleAdsArr = (SimpleJSON.JSONArray)promoStore["promos"];
                        UnityRuntimeServices.Update(storeEnumerator, promoStore);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex);
                GAManager.logError(ex.ToString());
            }
        }
        // The store is cleared only when a google list was found, so a response without one keeps
        // the previous promos.
        if (jsonStoreObj != null && googleAdsArr != null)
        {
            this.store.clear();
            Promo promo = null;
            try
            {
                System.Collections.IEnumerator promoEnumerator = UnityRuntimeServices.GetEnumerator(googleAdsArr);
                while (promoEnumerator.MoveNext())
                {
                    promoStore = (SimpleJSON.JSONClass)promoEnumerator.Current;
                    promo = new Promo(promoStore);
                    UnityRuntimeServices.Update(promoEnumerator, promoStore);
                    // An exception partway through the list is logged, and the promos stored
                    // before it remain.
                    this.store.store(promo);
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex);
                GAManager.logError(ex.ToString());
            }
        }
        this.promosRequest = null;
        // Completion is reported even when parsing found no promos.
        this.promosComplete.dispatch();
    }

    private void downloadImage(Promo promo, string url)
    {
        this.store.store(promo);
    }

    private void promosNotChanged()
    {
        this.removeListeners();
        this.promosRequest = null;
        this.promosComplete.dispatch();
    }

    private void promosLoadFailed()
    {
        this.removeListeners();
        this.promosRequest = null;
        this.promosFailed.dispatch();
    }

    private void removeListeners()
    {
        // Nothing to unhook once the request field has been cleared.
        if (this.promosRequest == null)
        {
            return;
        }
        this.promosRequest.complete.remove(this.promosLoaded);
        this.promosRequest.failed.remove(this.promosLoadFailed);
        this.promosRequest.notChanged.remove(this.promosNotChanged);
    }

    public virtual void dispose()
    {
        // Unhooks the pending download, then empties and nulls both result signals.
        this.removeListeners();
        if (this.promosComplete != null)
        {
            this.promosComplete.removeAll();
            this.promosComplete = null;
        }
        if (this.promosFailed != null)
        {
            this.promosFailed.removeAll();
            this.promosFailed = null;
        }
        this.store = null;
    }
}
