/*
 * Shows a full-screen interstitial ad between screens, or skips it. prepareAd chooses an ad unit
 * id from purchase state and game mode and starts loading, and the interstitial callbacks record
 * whether loading succeeded or failed. When the view starts, a loaded ad is shown and the app
 * continues after it closes or expires on show. With nothing loaded, the view continues at once
 * through app.endInterstitialAd.
 */
using System;
using UnityEngine;

[Serializable]
public class InterstitialAdView : ViewContainer
{
	/// <summary>
	/// Set only by interstitialLoaded and cleared by prepareAd and stopPrepareAd; start reads it to
	/// choose between showing and skipping.
	/// </summary>
	private bool _ready;
	/// <summary>
	/// Set by interstitialFailed and never cleared in this class, so failed() keeps reporting true
	/// after one failure.
	/// </summary>
	private bool _failed;
	private MoPubInterstitial interstitial;
	private string id;
	/// <summary>
	/// Set once the player has purchased anything and never reset here; it picks the Free or Paid
	/// label in every analytics event name.
	/// </summary>
	private bool _isPostPurchaseId;

	public InterstitialAdView()
	{
		base.enabled = false;
		this._failed = false;
	}

	public virtual bool isPostPurchaseId
	{
		get
		{
			return this._isPostPurchaseId;
		}
	}

	public override void handleBackButton()
	{
	}

	public virtual bool ready()
	{
		return this._ready;
	}

	public virtual bool failed()
	{
		return this._failed;
	}

	/// <summary>
	/// Readiness and earlier ads are cleared first. The id depends on hasPurchasedAnything, then on
	/// the mode, and a mode other than practice, tour or live leaves id at its previous value.
	/// </summary>
	public virtual void prepareAd(string gameMode)
	{
		this._ready = false;
		MoPubInterstitial.forgetCurrentAds();
		if (!this.app.storeManager.purchaseStore.hasPurchasedAnything())
		{
			if (tk2dSystem.CurrentPlatform == "4x")
			{
				string mode = gameMode;
				if (mode == "practice")
				{
					this.id = "YOUR_MOPUB_PRACTICE_AD_UNIT_ID";
				}
				else if (mode == "tour")
				{
					this.id = "YOUR_MOPUB_TOUR_AD_UNIT_ID";
				}
				else if (mode == "live")
				{
					this.id = "YOUR_MOPUB_LIVE_AD_UNIT_ID";
				}
			}
			else
			{
				string mode = gameMode;
				if (mode == "practice")
				{
					this.id = "YOUR_MOPUB_PRACTICE_AD_UNIT_ID";
				}
				else if (mode == "tour")
				{
					this.id = "YOUR_MOPUB_TOUR_AD_UNIT_ID";
				}
				else if (mode == "live")
				{
					this.id = "YOUR_MOPUB_LIVE_AD_UNIT_ID";
				}
			}
		}
		else
		{
			this._isPostPurchaseId = true;
			if (tk2dSystem.CurrentPlatform == "4x")
			{
				string mode = gameMode;
				if (mode == "practice")
				{
					this.id = "YOUR_MOPUB_PAID_AD_UNIT_ID";
				}
				else if (mode == "tour")
				{
					this.id = "YOUR_MOPUB_PAID_AD_UNIT_ID";
				}
				else if (mode == "live")
				{
					this.id = "YOUR_MOPUB_PAID_AD_UNIT_ID";
				}
			}
			else
			{
				string mode = gameMode;
				if (mode == "practice")
				{
					this.id = "YOUR_MOPUB_PAID_AD_UNIT_ID";
				}
				else if (mode == "tour")
				{
					this.id = "YOUR_MOPUB_PAID_AD_UNIT_ID";
				}
				else if (mode == "live")
				{
					this.id = "YOUR_MOPUB_PAID_AD_UNIT_ID";
				}
			}
		}
		this.interstitial = new MoPubInterstitial(this.id, this);
		MoPubInterstitial.prepareAd();
	}

	public virtual void stopPrepareAd()
	{
		this._ready = false;
		if (this.interstitial != null)
		{
			MoPubInterstitial.forgetCurrentAds();
		}
	}

	public virtual void interstitialLoaded()
	{
		Debug.Log("interstitialLoaded True");
		this._ready = true;
		// A loaded ad is what marks this view prepared; prepare resets the flag to false.
		this.prepared = true;
	}

	public virtual void interstitialFailed()
	{
		Debug.Log("interstitialFailed");
		FlurryManager.logEvent(string.Format("MoPub_{0}_Interstitial_LoadFailed", (!this._isPostPurchaseId) ? "Free" : "Paid"));
		this._failed = true;
	}

	public override void prepare()
	{
		base.prepare();
		this.prepared = false;
	}

	/// <summary>
	/// The ad is shown only when it reported loaded and the interstitial object exists; otherwise
	/// the view goes straight to the menu, logging the case where a ready ad has no object.
	/// </summary>
	public override void start()
	{
		base.start();
		if (this._ready)
		{
			if (this.interstitial != null)
			{
				this.interstitial.show();
			}
			else
			{
				FlurryManager.logEvent(string.Format("MoPub_{0}_Interstitial_LoadSuccess_Ready_ShowFailed", (!this._isPostPurchaseId) ? "Free" : "Paid"));
				this.continueToMenu();
			}
		}
		else
		{
			this.continueToMenu();
		}
	}

	public virtual void interstitialExpired()
	{
		Debug.Log("interstitialExpired");
		FlurryManager.logEvent(string.Format("MoPub_{0}_Interstitial_LoadSuccess_Expired", (!this._isPostPurchaseId) ? "Free" : "Paid"));
	}

	/// <summary>
	/// Logged as a show failure, and the view continues without the ad.
	/// </summary>
	public virtual void interstitialExpiredOnShow()
	{
		Debug.Log("interstitialExpiredOnShow");
		FlurryManager.logEvent(string.Format("MoPub_{0}_Interstitial_LoadSuccess_Ready_ShowFailed", (!this._isPostPurchaseId) ? "Free" : "Paid"));
		this.continueToMenu();
	}

	public virtual void interstitialClosing()
	{
		FlurryManager.logEvent(string.Format("MoPub_{0}_Interstitial_LoadSuccess_Ready_ShowSuccess", (!this._isPostPurchaseId) ? "Free" : "Paid"));
		this.continueToMenu();
	}

	private void continueToMenu()
	{
		this.app.endInterstitialAd();
	}

	public override void stop()
	{
		base.stop();
	}

	/// <summary>
	/// Drops the interstitial reference and destroys this view's own GameObject.
	/// </summary>
	public override void dispose()
	{
		if (this.interstitial != null)
		{
			this.interstitial = null;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public virtual void initalized()
	{
		Debug.Log("InterstiVIEW initilazed");
	}
}
