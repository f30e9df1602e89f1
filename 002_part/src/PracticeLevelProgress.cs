/*
 * Shows a training-level promotion screen with one to three lit stars, a message and an OK button.
 * create loads the prefab and applies the level. setLevel depends on the child references that
 * Awake looks up. The person setter parents a character and adds its AlphaChannel to the view's
 * own, so alpha fades both together. okClicked may first show a promotion bundle, and then either
 * raises ok or, for Pro, opens the tour menu.
 */
using UnityEngine;

[System.Serializable]
public class PracticeLevelProgress : MonoBehaviour
{
	public readonly Signal0 ok;
	public Transform _characterTransform;
	private tk2dTextMesh message;
	private tk2dSprite star1;
	private tk2dSprite star2;
	private tk2dSprite star3;
	private tk2dUIItem okButton;
	private ProgressStore.TrainingLevel level;
	private AlphaChannel _alpha;
	
	public PracticeLevelProgress() {
		ok = new Signal0();
	}
	
	public static PracticeLevelProgress create(ProgressStore.TrainingLevel level)
	{
		PracticeLevelProgress view = (PracticeLevelProgress)STUtils.createObject("Components/PracticeLevelProgress", typeof(PracticeLevelProgress));
		view.level = level;
		view.setLevel(level);
		return view;
	}
	
	public virtual void Awake()
	{
		message = gameObject.transform.FindChild("Message").GetComponent<tk2dTextMesh>();
		star1 = gameObject.transform.FindChild("Stars/Star1").GetComponent<tk2dSprite>();
		star2 = gameObject.transform.FindChild("Stars/Star2").GetComponent<tk2dSprite>();
		star3 = gameObject.transform.FindChild("Stars/Star3").GetComponent<tk2dSprite>();
		okButton = gameObject.transform.FindChild("OkButton").GetComponent<tk2dUIItem>();
		
		// Reuses an existing AlphaChannel reference and adds a new component only when none is
		// stored.
		if(_alpha == null)
			_alpha = gameObject.AddComponent<AlphaChannel>();
	}
	
	public virtual void OnEnable()
	{
		// The click handler is attached only while the view is enabled and removed on disable, so
		// it is never attached twice.
		okButton.OnClick += okClicked;
	}
	
	public virtual void OnDisable()
	{
		okButton.OnClick -= okClicked;
	}
	
	public virtual object person {
		set {
			// value must be a MonoBehaviour; any other object makes character null and the next
			// line throws.
			MonoBehaviour character = value as MonoBehaviour;
			STUtils.AddChild(_characterTransform, character);
			character.transform.localPosition = Vector3.zero;
			character.transform.localScale = Vector3.one;
			_alpha.add(STUtils.AddComponentIfNotAdded(character.gameObject, typeof(AlphaChannel)) as AlphaChannel);
		}
	}
	
	public virtual void setLevel(ProgressStore.TrainingLevel level)
	{
		// All stars are reset first, so reusing the view for a lower level turns off stars left on
		// from a higher one.
		star1.SetSprite("240_bar_off");
		star2.SetSprite("240_bar_off");
		star3.SetSprite("240_bar_off");
		
		switch(level) {
		case ProgressStore.TrainingLevel.Intermediate:
			message.text = StringsStore.Get("progressedToIntermediateMessage");
			star1.SetSprite("240_bar_on");
			break;
			
		case ProgressStore.TrainingLevel.Advance:
			message.text = StringsStore.Get("progressedToAdvanceMessage");
			star1.SetSprite("240_bar_on");
			star2.SetSprite("240_bar_on");
			break;

		case ProgressStore.TrainingLevel.Pro:
			// The Pro message includes the earned-token count. okClicked later resets that count.
			message.text = StringsStore.Get("progressedToProMessage") + " " + App.Instance().getEarnedToken() + " " + StringsStore.Get("tokens");
            Vector3 scale = new Vector3(0.62f, 0.62f, 0.62f);
            message.gameObject.transform.localScale = scale;
            message.wordWrapWidth = 565;
			star1.SetSprite("240_bar_on");
			star2.SetSprite("240_bar_on");
			star3.SetSprite("240_bar_on");
			break;

		case ProgressStore.TrainingLevel.SuperStar:
			message.text = StringsStore.Get("trainingComplete");
			star1.SetSprite("240_bar_on");
			star2.SetSprite("240_bar_on");
			star3.SetSprite("240_bar_on");
			break;

		// Other levels leave every star off and the message unchanged.
		default:
			break;
		}			
			
	}
	
	public virtual void okClicked()
	{
		PromotionBundleBase promo = null;
		// For Pro, ok is never dispatched when the promotion opens. Closing it pushes the
		// "TourMenu" view instead.
		if(level == ProgressStore.TrainingLevel.Pro)
		{
			
			App.Instance().killInterstitialAd();
			App.Instance().resetEarnedTokens();
			promo = PromotionBundleBase.create (PromotionBundleBase.PromotionName.Propack, "training");
			
				if (promo != null)
					promo.promotionClosed.addOnce (()=> App.Instance().pushView("TourMenu"));
			
		}	
		else if(level == ProgressStore.TrainingLevel.SuperStar)
		{
			promo = PromotionBundleBase.create (PromotionBundleBase.PromotionName.Elite, "training");
			if (promo != null)
				promo.promotionClosed.addOnce (ok.dispatch);
		}
		// Dispatches immediately when no promotion was created, either because create returned
		// null or because the level is neither Pro nor SuperStar.
		if (promo == null)
			ok.dispatch();
	}

	public virtual float alpha {
		get {
			return _alpha.alpha;
		} set {
			_alpha.alpha = value;
		}
	}
}
