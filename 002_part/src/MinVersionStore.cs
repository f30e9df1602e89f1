/*
 * Keeps the minimum app version required for the training, live and tour modes in the
 * SettingsStore, and answers whether each mode is enabled by comparing that stored value with
 * version 1.0.0. Constructing the store starts a download through a MinVersionService that is
 * given this store; a flag blocks a second download until the complete or failed callback clears
 * it.
 */
using System;

[Serializable]
public class MinVersionStore
{
	MinVersionService minVersionService;
	SettingsStore settingsStore;

	/// <summary>
	/// True while a download is in flight; both callbacks and dispose reset it.
	/// </summary>
	bool minVersionsDownloading;

	public MinVersionStore (SettingsStore settingsStore)
	{
		this.settingsStore = settingsStore;
		downloadMinVersionIfDue ();
	}

	/// <summary>
	/// Maps the mode names to settings keys; "challenges" is stored under the live key.
	/// </summary>
	public virtual void  store (string gameMode, string minVersion)
	{		
		string key = string.Empty;
		switch (gameMode) {
		case "training":
			key = "minVersionTraining";
			break;
		case "challenges":
			key = "minVersionLive";
			break;
		case "tour":
			key = "minVersionTour";
			break;
		}
		settingsStore.storeString (key, minVersion);
	}

	public virtual void clear (){
		
	}

	public virtual void downloadMinVersionIfDue ()
	{
		if (minVersionsDownloading)
			return;
		minVersionsDownloading = true;
		// The service is created once and reused; handlers are added on each start and removed by
		// whichever callback fires.
		if (minVersionService == null)
			minVersionService = new MinVersionService (this);
		minVersionService.minVersionsDownloadComplete.add (minVersionsUpdated);
		minVersionService.minVersionsDownloadFailed.add (minVersionsUpdateFailed);
		minVersionService.getMinVersionDetails ();		
	}

	/// <summary>
	/// Either outcome unhooks both handlers, so a later start does not register them twice.
	/// </summary>
	void minVersionsUpdated ()
	{
		minVersionService.minVersionsDownloadComplete.remove (minVersionsUpdated);
		minVersionService.minVersionsDownloadFailed.remove (minVersionsUpdateFailed);
		minVersionsDownloading = false;
	}

	void minVersionsUpdateFailed ()
	{
		minVersionService.minVersionsDownloadComplete.remove (minVersionsUpdated);
		minVersionService.minVersionsDownloadFailed.remove (minVersionsUpdateFailed);
		minVersionsDownloading = false;
	}

	public virtual bool isPracticeModeEnabled {
		get {
			MinVersionStore minVersions = this;
			return minVersions.isMinVersion ("minVersionTraining");
		}
	}

	public virtual bool isTourModeEnabled {
		get {
			MinVersionStore minVersions = this;
			return minVersions.isMinVersion ("minVersionTour");
		}
	}

	public virtual bool isLiveModeEnabled {
		get {
			MinVersionStore minVersions = this;
			return minVersions.isMinVersion ("minVersionLive");
		}
	}

	/// <summary>
	/// Compares 1.0.0 with the stored minimum part by part. With "1.2.0", 1 equals 1, then 0 is
	/// less than 2, so the result is false; with "0.9", 1 beats 0, so it is true. A missing value,
	/// a non-numeric part, or equal parts up to the shorter length all end the check with true.
	/// </summary>
	bool isMinVersion (string modeKey)
	{
		if (("1.0.0" == settingsStore.retrieveString (modeKey)))
			return true;

		var appVersion = "1.0.0".Split ('.');
		var minVersion = string.IsNullOrEmpty(settingsStore.retrieveString (modeKey)) ? new string [0] : settingsStore.retrieveString (modeKey).Split ('.');
		var lengthApp = appVersion.Length;
		var lengthMin = minVersion.Length;

		for (int i = 0; i < Math.Min (lengthApp, lengthMin); i++) {
			try { 
				int appInt = int.Parse (appVersion [i]);
				int minInt = int.Parse (minVersion [i]);
				if (appInt > minInt)
					return true;
				else if (appInt < minInt)
					return false;
			} catch (Exception) {
				break;
			}
		}
		return true;
	}

	/// <summary>
	/// Disposes and drops the service, releases the settings store reference and clears the
	/// download flag.
	/// </summary>
	public virtual void dispose ()
	{
		if (minVersionService != null) {
			minVersionService.dispose ();
			minVersionService = null;
		}
		settingsStore = null;
		minVersionsDownloading = false;
	}

}
