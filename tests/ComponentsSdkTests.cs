using System;
using System.Collections.Generic;
using GooglePlayGames;
using Soomla.Profile;
using Unibill;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;

// Components and SDK stand-ins (dev D). Engine state is static, so these share the "Engine" collection.
[Collection("Engine")]
public class ComponentsSdkTests
{
	static void WithSignIn(string value, Action body)
	{
		string old = Environment.GetEnvironmentVariable("GAME_SOCIAL_USER");
		Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", value);
		try { body(); }
		finally { Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", old); }
	}

	[Fact]
	public void Texture2DTakesItsSizeFromPngBytes()
	{
		Texture2D t = new Texture2D(4, 4, TextureFormat.RGBA32, false);
		Assert.Equal(4, t.width);
		byte[] png = new byte[33];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 1, 0, 0, 0, 0, 64 }.CopyTo(png, 0);
		Assert.True(t.LoadImage(png));
		Assert.Equal(256, t.width);
		Assert.Equal(64, t.height);
		Assert.False(t.LoadImage(new byte[] { 1, 2, 3 }));
		Assert.Equal(256, t.width);
		Assert.True(t.Resize(10, 20));
		Assert.Equal(20, t.height);
	}

	[Fact]
	public void MaterialAndRendererKeepWhatIsSet()
	{
		Host.Reset();
		GameObject go = new GameObject("quad");
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		Assert.Same(sr, go.GetComponent<Renderer>());
		Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
		Sprite s = Sprite.Create(tex, new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f), 20f);
		sr.sprite = s;
		sr.color = new Color(1f, 0f, 0f, 0.5f);
		Assert.Same(s, sr.sprite);
		Assert.Equal(0.5f, sr.color.a);
		Shader shader = Shader.Find("tk2d/BlendVertexColorCustom");
		Assert.Same(shader, Shader.Find("tk2d/BlendVertexColorCustom"));
		sr.material.shader = shader;
		sr.material.mainTexture = tex;
		sr.sharedMaterial.color = new Color(0f, 1f, 0f, 1f);
		Assert.Same(tex, sr.material.mainTexture);
		Assert.Equal(new Color(0f, 1f, 0f, 1f), sr.material.color);
		sr.enabled = false;
		Assert.False(sr.enabled);
	}

	[Fact]
	public void MaterialReadMakesAnOwnCopy()
	{
		Host.Reset();
		MeshRenderer a = new GameObject("a").AddComponent<MeshRenderer>();
		MeshRenderer b = new GameObject("b").AddComponent<MeshRenderer>();
		Material common = a.sharedMaterial;
		b.sharedMaterial = common;
		a.material.color = new Color(0f, 0f, 1f, 1f);
		Assert.NotSame(common, a.material);
		Assert.Same(a.material, a.sharedMaterial);
		Assert.Same(common, b.sharedMaterial);
		Assert.Equal(new Color(1f, 1f, 1f, 1f), b.sharedMaterial.color);
		Assert.Equal(new Color(0f, 0f, 1f, 1f), a.sharedMaterial.color);
	}

	[Fact]
	public void AudioSourcePlaysUntilStoppedOrClipEnds()
	{
		Host.Reset();
		GameObject go = new GameObject("sound");
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = (AudioClip)Resources.Load("Audio/bounce", typeof(AudioClip));
		Assert.NotNull(source.clip);
		source.volume = 2f;
		Assert.Equal(1f, source.volume);
		source.loop = true;
		source.Play();
		Host.Step(3);
		Assert.True(source.isPlaying);
		source.Stop();
		Assert.False(source.isPlaying);
		source.loop = false;
		source.Play();
		Assert.True(source.isPlaying);
		Host.Step(2);
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void BillingAnswersUnpaid()
	{
		List<string> seen = new List<string>();
		Action<UnibillState> ready = s => seen.Add("ready " + s);
		Action<PurchasableItem> failed = i => seen.Add("failed " + i.Id);
		Action<bool> restored = ok => seen.Add("restored " + ok);
		Action<PurchaseEvent> completed = e => seen.Add("completed " + e.PurchasedItem.Id + " " + Unibiller.GetPurchaseCount(e.PurchasedItem));
		Unibiller.onBillerReady += ready;
		Unibiller.onPurchaseFailed += failed;
		Unibiller.onTransactionsRestored += restored;
		Unibiller.onPurchaseCompleteEvent += completed;
		try
		{
			Unibiller.Initialise(null);
			Assert.Null(Unibiller.GetPurchasableItemById("test.item.unpaid"));
			Unibiller.restoreTransactions();
			Unibiller.CompletePurchaseForTest("test.item.unpaid");
			PurchasableItem item = Unibiller.GetPurchasableItemById("test.item.unpaid");
			Unibiller.clearTransactions();
			Assert.Equal(0, Unibiller.GetPurchaseCount(item));
			Unibiller.initiatePurchase(item, "");
			Assert.Equal(0, Unibiller.GetPurchaseCount(item));
			Assert.Equal(new[] { "ready SUCCESS", "restored True", "completed test.item.unpaid 1", "failed test.item.unpaid" }, seen.ToArray());
		}
		finally
		{
			Unibiller.onBillerReady -= ready;
			Unibiller.onPurchaseFailed -= failed;
			Unibiller.onTransactionsRestored -= restored;
			Unibiller.onPurchaseCompleteEvent -= completed;
		}
	}

	[Fact]
	public void SocialSignInFollowsTheSetting()
	{
		WithSignIn(null, () =>
		{
			bool? result = null;
			Social.localUser.Authenticate(ok => result = ok);
			Assert.False(result);
			Assert.False(Social.localUser.authenticated);
			PlayGamesPlatform.Instance.Authenticate(ok => result = ok);
			Assert.False(result);
			Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
		});
		WithSignIn("p42:Pat Smith", () =>
		{
			bool? result = null;
			PlayGamesPlatform.Instance.Authenticate(ok => result = ok);
			Assert.True(result);
			Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
			Assert.Equal("p42", PlayGamesPlatform.Instance.localUser.id);
			Assert.Equal("Pat Smith", PlayGamesPlatform.Instance.localUser.userName);
			Assert.Empty(PlayGamesPlatform.Instance.localUser.friends);
			Social.localUser.Authenticate(ok => result = ok);
			Assert.True(Social.localUser.authenticated);
			Social.ReportProgress("ach", 100.0, ok => result = ok);
			Assert.True(result);
			GameCenterPlatform.ResetAllAchievements(ok => result = ok);
			Assert.True(result);
		});
	}

	[Fact]
	public void SoomlaUploadFailsUnlessSignedIn()
	{
		List<string> seen = new List<string>();
		ProfileEvents.OnSocialActionStarted = (p, t, payload) => seen.Add("started " + t);
		ProfileEvents.OnSocialActionFinished = (p, t, payload) => seen.Add("finished " + t);
		ProfileEvents.OnSocialActionFailed = (p, t, message, payload) => seen.Add("failed " + t);
		try
		{
			WithSignIn(null, () => SoomlaProfile.UploadImage(Provider.TWITTER, "hi", "a.png", null, ""));
			WithSignIn("u1:User", () => SoomlaProfile.UploadImage(Provider.TWITTER, "hi", "a.png", null, ""));
			Assert.Equal(new[] { "failed UPLOAD_IMAGE", "started UPLOAD_IMAGE", "finished UPLOAD_IMAGE" }, seen.ToArray());
		}
		finally
		{
			ProfileEvents.OnSocialActionStarted = null;
			ProfileEvents.OnSocialActionFinished = null;
			ProfileEvents.OnSocialActionFailed = null;
		}
	}

	public class AdListener
	{
		public List<string> calls = new List<string>();
		public void interstitialFailed() { calls.Add("failed"); }
		public void interstitialExpiredOnShow() { calls.Add("expiredOnShow"); }
		public void interstitialLoaded() { calls.Add("loaded"); }
	}

	[Fact]
	public void MoPubNeverLoadsAnAd()
	{
		AdListener listener = new AdListener();
		MoPubInterstitial.forgetCurrentAds();
		MoPubInterstitial ad = new MoPubInterstitial("unit", listener);
		MoPubInterstitial.prepareAd();
		ad.show();
		MoPubInterstitial.forgetCurrentAds();
		MoPubInterstitial.prepareAd();
		Assert.Equal(new[] { "failed", "expiredOnShow" }, listener.calls.ToArray());
	}

	public class FacebookReceiver
	{
		public int loginSuccess = 1, loginError = 2, loginCancelled = 3;
		public List<string> calls = new List<string>();
		public void authenticateLoginResponse(int result) { calls.Add("login " + result); }
		public void logoutCallBack(bool loggedOut) { calls.Add("logout " + loggedOut); }
		public void fetchFriendsResponse(List<object> friends) { calls.Add("friends " + (friends == null ? "null" : friends.Count.ToString())); }
		public void screenshotPostedResponse(string error) { calls.Add("posted " + (error ?? "ok")); }
	}

	[Fact]
	public void FacebookBridgeAnswersTheServiceMessages()
	{
		Host.Reset();
		GameObject go = new GameObject("Facebook");
		go.AddComponent<FacebookBridge>();
		FacebookReceiver receiver = new FacebookReceiver();
		go.SendMessage("onLogOutCallBack", receiver);
		go.SendMessage("onLoginCallback", receiver);
		go.SendMessage("onFriendsCallback", receiver);
		go.SendMessage("onScreenshotPostedCallback", receiver);
		WithSignIn(null, () => go.SendMessage("login", new Dictionary<string, string>()));
		go.SendMessage("TakeScreenshotAndPost");
		WithSignIn("fb7:Ann Lee", () => go.SendMessage("login", new Dictionary<string, string>()));
		List<string> details = new List<string>();
		go.SendMessage("SetPlayerData", details);
		go.SendMessage("fetchFriends");
		go.SendMessage("TakeScreenshotAndPost", new Dictionary<string, object>());
		go.SendMessage("LogOut");
		Assert.Equal(new[] { "fb7", "Ann", "Lee", "" }, details.ToArray());
		Assert.Equal(new[] { "login 2", "posted notLoggedIn", "login 1", "friends 0", "posted ok", "logout True" }, receiver.calls.ToArray());
	}
}
