/*
 * Sets up the pre-match screen. It reads the match configuration from the current view data, then
 * fills in the names, the match-length label and the mode logo, and starts building both character
 * models asynchronously. The play button is tied to the court load: prepare sets loadingCourt
 * true, which detaches showMatch and shows a spinner. start begins loading the court, and
 * courtLoaded, or an already downloaded custom bundle, sets loadingCourt false, which attaches
 * showMatch again. Going back detaches the load callback, unloads the court and pops the view.
 * Pressing play replaces this view with the game view built from the same matchConfig.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PreMatchView : ViewContainer
{
		public tk2dUIItem changeRacquetButton;
		public tk2dUIItem changeShoeButton;
		public tk2dUIItem changeClothesButton;
		public tk2dUIItem playButton;
		public CCText playButtonText;
		public Spinner spinner;
		public tk2dTextMesh playerName;
		public tk2dTextMesh opponentName;
		public CCText sets;
		public Transform playerTransform;
		public Transform opponentTransform;
		public GameObject logoTraining;
		public GameObject logoLive;
		public GameObject logotour; 
	
		/// <summary>
		/// Set in prepare from the "matchConfig" entry of the view data and read by nearly every
		/// later member, so start, dispose, handleBackButton and both mode properties assume
		/// prepare has already run.
		/// </summary>
		private MatchConfig matchConfig;

		public override void prepare()
		{
			base.prepare();

			Hashtable viewData = this.app.getCurrentViewData() as Hashtable;
			matchConfig = viewData["matchConfig"] as MatchConfig;
			
			// Falls back to ColourConfig.blue when the view data has no "bgColour" key; when the
			// key is present its value must unbox as a Color.
			var backgroundColour = viewData.ContainsKey("bgColour") ? (Color)viewData["bgColour"] : ColourConfig.blue;

			// The player side is always replaced with the stored account's config, so any player
			// the caller put into matchConfig is overwritten before the names and models are
			// built.
			matchConfig.player = this.app.storeManager.accountStore.playerAccount.toPlayerConfig();
		
			this.setBackgroundColour(backgroundColour);

			var venueId = Venues.training.id; // not sure if there is a better way to define a default
	
			if (matchConfig.venue != null){
				venueId = matchConfig.venue.id;		
			}
		
			playerName.text = matchConfig.player.shortName;
			opponentName.text = matchConfig.opponent.shortName;
		
			// The "sets" type and a null gameType both show numberOfSets, while "games" and
			// "points" show gameType.gameLength; a count of 1 or less takes the singular string,
			// so 3 sets gives "3 " plus the "Sets" string. Any other scoreType leaves the label
			// unchanged.
			if(matchConfig.gameType!=null){
				if(matchConfig.gameType.scoreType=="sets"){
					sets.Text = matchConfig.numberOfSets.ToString()+" "+((matchConfig.numberOfSets<=1)?StringsStore.Get("Set"):StringsStore.Get("Sets"));
				}else if(matchConfig.gameType.scoreType=="games"){
					sets.Text = matchConfig.gameType.gameLength.ToString()+" "+((matchConfig.gameType.gameLength<=1)?StringsStore.Get("Game"):StringsStore.Get("Games"));
				}else if(matchConfig.gameType.scoreType=="points"){
					sets.Text = matchConfig.gameType.gameLength.ToString()+" "+((matchConfig.gameType.gameLength<=1)?StringsStore.Get("Point"):StringsStore.Get("POINTS"));
				}
			}else{
				sets.Text = matchConfig.numberOfSets.ToString()+" "+((matchConfig.numberOfSets<=1)?StringsStore.Get("Set"):StringsStore.Get("Sets"));
			}
		
		// Create both characters
			CharacterModel.modelCreatedMultiple += characterLoaded;
		
			// The configs and model names are passed in matching order, so characterLoaded
			// receives the player at index 0 and the opponent at index 1.
			CharacterModel.createAsync(new PlayerConfig[]{matchConfig.player, matchConfig.opponent}, new String[]{CharacterModel.model1, CharacterModel.model2});
		
			// A missing or unrecognised gameMode falls to the final branch and shows the training
			// logo, the same as "practice".
			if(matchConfig.gameMode=="practice")
			{
				logoTraining.SetActive(true);
				logoLive.SetActive(false);
				logotour.SetActive(false);
			}
			else if(matchConfig.gameMode=="live")
			{
				logoTraining.SetActive(false);
				logoLive.SetActive(true);
				logotour.SetActive(false);
			}
			else if(matchConfig.gameMode=="tour")
			{
				logoTraining.SetActive(false);
				logoLive.SetActive(false);
				logotour.SetActive(true);
			}
			else
			{
				logoTraining.SetActive(true);
				logoLive.SetActive(false);
				logotour.SetActive(false);
			}
		
			// Keeps the play button detached until the court loading started in start reports
			// back.
			this.loadingCourt = true;
		}

		/// <summary>
		/// Callback for both court loaders: it attaches play again and gives the venue to the
		/// loaded court when that object is a StandardCourtRenderer; Unity's object truthiness test
		/// skips the assignment on a null or destroyed object.
		/// </summary>
		private void courtLoaded(object court)
		{
			this.loadingCourt = false;
			StandardCourtRenderer courtRenderer = court as StandardCourtRenderer;
			if(courtRenderer)
			{
				courtRenderer.venueConfig = this.matchConfig.venue;
			}
		}

		/// <summary>
		/// Write-only switch whose value goes through Convert.ToBoolean. True removes showMatch
		/// from the play button and shows the spinner with the loading text; false adds showMatch
		/// and shows "play". Removing with -= has no effect when showMatch is not attached.
		/// </summary>
		private object loadingCourt{
			set{
				if(Convert.ToBoolean(value)){
					// wait for court to load if not ready
					this.playButton.OnClick -= this.showMatch;
					this.playButtonText.Text = StringsStore.Get("loadingCourt");
					this.spinner.enabled = true;
					this.spinner.gameObject.SetActive(true);
				} else {
					this.playButton.OnClick += this.showMatch;
					this.playButtonText.Text = StringsStore.Get("play");
					this.spinner.enabled = false;
					this.spinner.gameObject.SetActive(false);
				}
			}
		}
		
		private void characterLoaded(CharacterModel[] character)
		{
			// Unsubscribes first so this view handles only one batch of created models.
			CharacterModel.modelCreatedMultiple -= characterLoaded;
		  
			// Each model is parented under its placeholder, reset to the placeholder's origin at
			// unit scale, and anchored bottom-centre at (0.5, 0).
			STUtils.AddChild(this.playerTransform, character[0]);
			character[0].transform.localPosition = Vector3.zero;
			character[0].transform.localScale = Vector3.one;
			character[0].gameObject.GetComponent<AnchorPoint>().anchor = new Vector2(0.5f, 0f);
			
			// For a left-handed player the placeholder itself moves to x -6.2, y -15.1 and gets
			// scale x 1, y 1.01. Each axis is written back through a local copy because Unity
			// returns Transform vectors by value.
			if(character[0].leftHanded)
			{
				Vector3 position = playerTransform.position;
				position.x = -6.2f;
				playerTransform.position = position;
				position = playerTransform.position;
				position.y = -15.1f;
				playerTransform.position = position;
				
				Vector3 scale = playerTransform.localScale;
				scale.x = 1;
				playerTransform.localScale = scale;
				scale = playerTransform.localScale;
				scale.y = 1.01f;
				playerTransform.localScale = scale;
			}
		  
			STUtils.AddChild(this.opponentTransform, character[1]);
			character[1].transform.localPosition = Vector3.zero;
			character[1].transform.localScale = Vector3.one;
			character[1].gameObject.GetComponent<AnchorPoint>().anchor = new Vector2(0.5f, 0f);
		}

		public override void start()
		{
			base.start();
			this.changeRacquetButton.OnClick += this.showChangeRacquetView;
			this.changeShoeButton.OnClick += this.showChageShoeView;
			this.changeClothesButton.OnClick += this.changeClothesMenu;

			// Custom venues come from an asset bundle keyed by venue.url. If the bundle is absent
			// it is downloaded, with courtLoaded attached through the handle from onBundleLoaded;
			// if it is present, play is enabled at once. Standard venues wait for
			// StandardCourtLoader.onLoaded.
			if(matchConfig.venue.isCustom)
			{
				if(!AssetBundleDownLoader.exists(matchConfig.venue.url))
				{
					var bundleLoaded = AssetBundleDownLoader.onBundleLoaded(matchConfig.venue.url);
					bundleLoaded += this.courtLoaded;
					AssetBundleDownLoader.load(matchConfig.venue.url);
				}
				else
				{
					this.loadingCourt = false;
				}
			}
			else
			{
				this.loadingCourt = true;
				StandardCourtLoader.onLoaded += this.courtLoaded;
				StandardCourtLoader.load();
			}
		}

		public override void stop()
		{
			this.changeRacquetButton.OnClick -= this.showChangeRacquetView;
			this.changeShoeButton.OnClick -= this.showChageShoeView;
			this.changeClothesButton.OnClick -= this.changeClothesMenu;
			// Also removes showMatch so the play button does nothing while the view is stopped.
			this.playButton.OnClick -= this.showMatch;
			base.stop();
		}

		private void showChangeRacquetView()
		{
			// The pushed menu gets the mode labels "Game Mode" and "gaMode"; RacquetsMenu reads
			// the first when logging a tap and the second when logging a purchase.
			this.app.pushView("RacquetsMenu", new Hashtable{{"Game Mode", flurryGameMode}, {"gaMode", gaGameMode}});
		}

		private void showChageShoeView()
		{
			this.app.pushView("ShoesMenu", new Hashtable{{"Game Mode", flurryGameMode}, {"gaMode", gaGameMode}});
		}

		private void startMatch()
		{
			this.showMatch();
		}
	
		public override void dispose()
		{
			// Takes the same venue branch as start and removes courtLoaded from that loader, so a
			// load finishing later does not call into a disposed view.
			if(matchConfig.venue.isCustom)
			{
				var bundleLoaded = AssetBundleDownLoader.onBundleLoaded(matchConfig.venue.url);
				bundleLoaded -= this.courtLoaded;
			}
			else
			{
				StandardCourtLoader.onLoaded -= this.courtLoaded;
			}
			base.dispose();
		}

		public override void handleBackButton()
		{
			// Unlike dispose, leaving backwards also unloads the court, so the court stays loaded
			// only on the path forward through showMatch.
			if(matchConfig.venue.isCustom)
			{
				var bundleLoaded = AssetBundleDownLoader.onBundleLoaded(matchConfig.venue.url);
				bundleLoaded -= this.courtLoaded;
				AssetBundleDownLoader.unload(matchConfig.venue.url);
			}
			else
			{
				StandardCourtLoader.onLoaded -= this.courtLoaded;
				StandardCourtLoader.unload();
			}
	
			this.app.popView();
		}

		private void showMatch()
		{
			// Tour matches reset the "drawTransitionShown" setting to 0 first; replaceView then
			// swaps this view for the game view instead of stacking on it, with matchConfig as the
			// new view's data.
			if(matchConfig.gameMode == "tour") {
				this.app.storeManager.settingsStore.store("drawTransitionShown", 0);
			}
			this.app.replaceView(GameViewFactory.GameView(matchConfig), matchConfig);
		}

		private void changeClothesMenu()
		{
			this.app.pushView("ClothesMenu", new Hashtable{{"Game Mode", flurryGameMode}, {"gaMode", gaGameMode}});
		}

		/// <summary>
		/// Maps "practice" to "training" and passes "tour" and "live" through unchanged; any other
		/// mode yields null, and that null is put into the menu's Hashtable.
		/// </summary>
		private string flurryGameMode
		{
			get
			{
				switch(matchConfig.gameMode)
				{
					case "practice":
						return "training";
					case "tour":
						return "tour";
					case "live":
						return "live";
				}
				return null;
			}
		}

		/// <summary>
		/// Prefixes the mode label with "PreMatch:", so "practice" gives "PreMatch:Training"; an
		/// unknown mode returns null rather than the bare prefix.
		/// </summary>
		private string gaGameMode
		{
			get
			{
				string gaGameMode = "PreMatch" + ":";
				switch(matchConfig.gameMode)
				{
					case "practice":
						return gaGameMode + "Training";
					case "tour":
						return gaGameMode + "Tour";
					case "live":
						return gaGameMode + "Live";
				}
				return null;
			}
		}
}
