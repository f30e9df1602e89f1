using System;

using UnityEngine;


// Extracts our AnonymousLoginController menu into separate controller
[System.Serializable]
public class AnonymousLoginController : ViewContainer
{
		public tk2dUIItem garteNoButton;
		public tk2dUIItem facebookButton;
		public tk2dUIItem googlePlusButton;
		public tk2dUIItem gameCenterButton;
		
		SocialService selectedService;
		SocialController socialController;

		
		public override void prepare()
		{
			base.prepare();

			#if UNITY_IPHONE
			AppIOS.clearAndroidNotifications();
			#elif UNITY_ANDROID
			AndroidUtils.cancelTimeToPlayReminder();
			#endif
			garteNoButton = GameObject.Find("GarteNoButton").GetComponent<tk2dUIItem>();
			facebookButton = GameObject.Find("FacebookButton").GetComponent<tk2dUIItem>();
			googlePlusButton = GameObject.Find("GooglePlusButton").GetComponent<tk2dUIItem>();
			gameCenterButton = GameObject.Find("GameCenterButton").GetComponent<tk2dUIItem>();
			
			#if (UNITY_IPHONE || UNITY_IOS) && !UNITY_EDITOR
			facebookButton.gameObject.SetActive(true);
			gameCenterButton.gameObject.SetActive(true);
			googlePlusButton.gameObject.SetActive(false);
			#else
			facebookButton.gameObject.SetActive(true);
			gameCenterButton.gameObject.SetActive(false);
			googlePlusButton.gameObject.SetActive(true);
			#endif
			
			GameObject.Find("AnonymousButton").SetActive(false);
		    
			app.removeAllLoginHandlers();
		}
		
		public override void start()
		{
			base.start();
			
			if(garteNoButton!=null) garteNoButton.OnClick += garteNoButtonClick;
			if(facebookButton!=null) facebookButton.OnClick += facebookButtonClick;
			if(googlePlusButton!=null) googlePlusButton.OnClick += googlePlusButtonClick;
			if(gameCenterButton!=null) gameCenterButton.OnClick += gameCenterButtonClick;			
			
		
		}

		public override void stop()
		{
			base.stop();
		
			garteNoButton.OnClick -= garteNoButtonClick;
			facebookButton.OnClick -= facebookButtonClick;
			googlePlusButton.OnClick -= googlePlusButtonClick;
			gameCenterButton.OnClick -= gameCenterButtonClick;
		}
		
		public override void handleBackButton()
		{
			removeSocialControllerHandler();
			app.popView();

		}
		
		void garteNoButtonClick()
		{
			if(!app.storeManager.garteNoService.isLoggedIn())
				socialServiceButtonClick(app.storeManager.garteNoService);
		}
		void facebookButtonClick()
		{		
			socialServiceButtonClick(app.storeManager.facebookService);
		}

		void googlePlusButtonClick()
		{
			socialServiceButtonClick(app.storeManager.googlePlayService);
			app.showServerWaitIndicator();
		}
		
		void gameCenterButtonClick()
		{
			socialServiceButtonClick(app.storeManager.gameCenterService);
			app.showServerWaitIndicator();
		}

		void socialServiceButtonClick(SocialService selectedService)
		{
			if(socialController == null)
			socialController = new SocialController();
									
			this.selectedService = selectedService;
						
			socialController.onPostLogin += postLoginhandler;
			socialController.onStart += start;
			socialController.onStop += stop;
			socialController.socialServiceButtonClick(selectedService, app);
						
			
		}

		void postLoginhandler(SocialService selectedService, System.Object obj)
		{
			if(socialController != null)
			{
				socialController.onPostLogin -= postLoginhandler;
				socialController.onStart -= start;
				socialController.onStop -= stop;
			}
			
			app.hideServerWaitIndicator();
			if(selectedService.GetType() != typeof(GarteNoService))
			if(obj.GetType() == typeof(STPlayer))
			{
				STPlayer player = (STPlayer)obj;
				app.signInCompletedSuccessfully (player);
			}
			else
				app.signInCompletedSuccessfully ();

			
		}
		
		public override void dispose()
		{
			base.dispose();
			
			if(selectedService == null || (selectedService != null && selectedService.GetType() != typeof(GarteNoService)))
			removeSocialControllerHandler();
		}
		
		public virtual void removeSocialControllerHandler()
		{
			if(socialController != null)
			{
				socialController.onPostLogin -= postLoginhandler;
				socialController.onStart -= start;
				socialController.onStop -= stop;
				socialController.dispose();
				socialController = null;
				selectedService = null;
			}
		}
		
		public override void returnFromBackground()
		{
			if(app && app.storeManager!=null && selectedService == app.storeManager.googlePlayService && app.storeManager.googlePlayService.loginStatus != selectedService.loginSuccess)
				Invoke("removeLoader", 120f);
		}
		
		void removeLoader()
		{
			if(selectedService == app.storeManager.googlePlayService && app.storeManager.googlePlayService.loginStatus != selectedService.loginSuccess)
				selectedService.onLogin.dispatch(app.storeManager.googlePlayService.loginStatus);
		}
}
