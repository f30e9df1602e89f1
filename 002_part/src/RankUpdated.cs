/*
 * Rank popup showing a title, rank, points and trophies, optionally with the player's character
 * model. With a player config, create subscribes to the static model-created signal, requests the
 * model asynchronously and fills the texts once the model is placed. Without one, the texts are
 * filled at once. The new-season button returns to the tour menu.
 */
using System;
using UnityEngine;

[Serializable]
public class RankUpdated : UnityEngine.MonoBehaviour
{
	public tk2dUIItem newSeasonButton;
	
	public tk2dTextMesh titleText;
	
	public tk2dTextMesh rankText;
	
	public tk2dTextMesh pointsText;
	
	public tk2dTextMesh trophiesText;
	
	public UnityEngine.Transform characterTransform;
	
	public Signal0 popupDismissed = new Signal0();
	
	private string title;
	
	private int rank;
	
	private int points;
	
	private int trophies;
	
	private App app;
	
	/// <summary>
	/// Wraps characterLoaded for the modelCreated signal; equality by the wrapped delegate lets a
	/// new wrapper remove the registered one.
	/// </summary>
	private class CharacterLoadedCallable : Boo.Lang.ICallable
	{
		private readonly System.Action<CharacterModel> callback;
		
		public CharacterLoadedCallable(System.Action<CharacterModel> callback)
		{
			this.callback = callback;
		}
		
		public object Call(object[] args)
		{
			this.callback((CharacterModel)args[0]);
			return null;
		}
		
		public override bool Equals(object obj)
		{
			CharacterLoadedCallable other = obj as CharacterLoadedCallable;
			return other != null && this.callback.Equals(other.callback);
		}
		
		public override int GetHashCode()
		{
			return this.callback.GetHashCode();
		}
	}
	
	/// <summary>
	/// Builds the popup from the prefab and calls start here, since Unity does not call the
	/// lowercase start.
	/// </summary>
	public static RankUpdated create(App app, string title, int rank, int points, int trophies, PlayerConfig playerConfig)
	{
		RankUpdated rankUpdated = (RankUpdated)STUtils.createObject("Components/RankUpdated", typeof(RankUpdated));
		// Fields are set before createAsync, which may create the model at once, so characterLoaded
		// reads filled values.
		rankUpdated.title = title;
		rankUpdated.rank = rank;
		rankUpdated.points = points;
		rankUpdated.trophies = trophies;
		rankUpdated.app = app;
		if (playerConfig != null)
		{
			CharacterModel.modelCreated.add(new CharacterLoadedCallable(rankUpdated.characterLoaded));
			CharacterModel.createAsync((CommonPlayerConfig)playerConfig, CharacterModel.model4);
		}
		// Without a model the texts are filled now; otherwise characterLoaded fills them.
		if (playerConfig == null)
		{
			rankUpdated.setText();
		}
		rankUpdated.start();
		return rankUpdated;
	}
	
	/// <summary>
	/// Unsubscribes on the first model, so models created later elsewhere are not attached here. It
	/// then parents the model under characterTransform, scales it to 1 and places it at fixed local
	/// offsets, with a different height for female models, and sets its anchor to (0.5, 0).
	/// </summary>
	private void characterLoaded(CharacterModel character)
	{
		RankUpdated rankUpdated = this;
		float num = 1f;
		CharacterModel.modelCreated.remove(new CharacterLoadedCallable(this.characterLoaded));
		STUtils.AddChild(this.characterTransform, character);
		((UnityEngine.Component)character).transform.localScale = new Vector3(num, num, num);
		((UnityEngine.Component)character).transform.localPosition = new Vector3(-2.14F,((UnityEngine.Component)character).transform.localPosition.y,((UnityEngine.Component)character).transform.localPosition.z);
		((UnityEngine.Component)character).transform.localPosition = new Vector3(((UnityEngine.Component)character).transform.localPosition.x, character.female == false ? -19.47F : -18.22F,((UnityEngine.Component)character).transform.localPosition.z);
		((UnityEngine.Component)character).transform.localPosition = new Vector3(((UnityEngine.Component)character).transform.localPosition.x,((UnityEngine.Component)character).transform.localPosition.y,-10.75F);
		((UnityEngine.Component)character).gameObject.GetComponent<AnchorPoint>().anchor = new Vector2(0.5F, (float)0);
		rankUpdated.setText();
	}
	
	public virtual void start()
	{
		this.newSeasonButton.OnClick += new System.Action(this.onNewSeasonButtonClicked);
	}
	
	/// <summary>
	/// Removal matches because delegates with the same target and method are equal.
	/// </summary>
	public virtual void stop()
	{
		this.newSeasonButton.OnClick -= new System.Action(this.onNewSeasonButtonClicked);
	}
	
	/// <summary>
	/// Pops the view stack back to TourMenu and completes an achievement.
	/// </summary>
	private void onNewSeasonButtonClicked()
	{
		this.app.popToView("TourMenu");
		this.app.storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.backfromDead");
	}
	
	/// <summary>
	/// Ints become text by concatenation with an empty string.
	/// </summary>
	private void setText()
	{
		this.titleText.text = this.title;
		this.rankText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, this.rank);
		this.pointsText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, this.points);
		this.trophiesText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, this.trophies);
	}
}
