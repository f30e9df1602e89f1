/*
 * A rating prompt popup made from the "Components/RateGame" prefab by create, which also sets the
 * app. Start wires the two buttons and increments "timesRatingShown". Both buttons go through
 * close, which unhooks them, fires closing and hides the popup. Once hidden the popup destroys its
 * object, and OnDestroy clears closing. The OK path also stores ratingComplete as 1 and opens the
 * app store.
 */
using System;
using UnityEngine;

[Serializable]
public class RateGame : PopUp {
	

	public Signal0 closing;
	
	private tk2dUIItem cancel;
	private tk2dUIItem rate;
	
	private App app;
	
	public RateGame() : base()  {
		closing = new Signal0();
	}
	
	public static RateGame create(App app) {
		var rateGame = STUtils.createObject("Components/RateGame", typeof(RateGame)) as RateGame;
		rateGame.app = app;
		return rateGame;
	}
	
	public override void Awake() {
		base.Awake();
		this.cancel = this.gameObject.transform.FindChild("CancelButton").GetComponent<tk2dUIItem>();
		this.rate = this.gameObject.transform.FindChild("OkButton").GetComponent<tk2dUIItem>();
		this.intensity = 3;
	}
		
	public virtual void Start() {
		cancel.OnClick += cancelRating;
		rate.OnClick += createRating;
		// Needs app to have been set by create before Unity calls Start.
		double timesRatingShown = this.app.storeManager.settingsStore.retrieve("timesRatingShown");
		timesRatingShown += 1;
		this.app.storeManager.settingsStore.store("timesRatingShown", timesRatingShown);
	}

	private void createRating() {
		this.app.storeManager.settingsStore.store("ratingComplete", 1);
		close();
		this.app.openAppStore();
	}
	
	private void cancelRating() {
		this.stop();
		close();
	}

	private void close() {
		stop();
		closing.dispatch();
		this.hideComplete += onPopupHidden;
		hide();
	}
	
	public override void stop() {
		this.cancel.OnClick -= cancelRating;
		this.rate.OnClick -= createRating;
	}
	
	public override void onPopupHidden() {
		Destroy(this.gameObject);
	}
	
	public override void OnDestroy() {
		dispose();
		base.OnDestroy();
	}
	
	public override void dispose() {
		closing.removeAll();
		closing = null;
	}
}
