/*
 * Shows the outcome of a practice match from one of two prefabs, success or fail, each carrying
 * this component. create stores the flag and the match config. Start reads them on the first frame
 * to pick the message and the mode icon. The continue and replay buttons raise exit and
 * replayMatch, and replayMatch passes the stored match config.
 */
using UnityEngine;

[System.Serializable]
public class PracticeResult : MonoBehaviour
{
	public Signal0 exit;
	public Signal1 replayMatch;
	public tk2dTextMesh message;
	public tk2dSprite icon;
	public Transform _characterTransform;
	public AlphaChannel _alpha;
	public tk2dUIItem continueButton;
	public tk2dUIItem replayButton;
	private bool success;
	private MatchConfig match;
	private CharacterModel character;
	
	public PracticeResult() {
		exit = new Signal0();
		replayMatch = new Signal1(typeof(MatchConfig));
	}
	
	public static PracticeResult create(bool success, MatchConfig match)
	{
		PracticeResult component;
		if(success)
			component = ((GameObject)GameObject.Instantiate(Resources.Load("Components/PracticeSuccess", typeof(GameObject)))).GetComponent<PracticeResult>();
		else
			component = ((GameObject)GameObject.Instantiate(Resources.Load("Components/PracticeFail", typeof(GameObject)))).GetComponent<PracticeResult>();
		
		// These fields are set before Unity calls Start, so Start sees them.
		component.success = success;
		component.match = match;
		
		return component;
	}
	
	public virtual object person {
		set {
			character = value as CharacterModel;
			// An AnchorPoint is added when the character lacks one, so the anchor can always be
			// set.
			AnchorPoint anchorPoint = (AnchorPoint)STUtils.AddComponentIfNotAdded(character.gameObject, typeof(AnchorPoint));
			anchorPoint.anchor = new Vector3(0.5f, 0);
			STUtils.AddChild(_characterTransform, character);
			character.transform.localPosition = Vector3.zero;
			character.transform.localScale = Vector3.one;
			// The character's object is added to the alpha group, so setting alpha fades it along
			// with the view.
			_alpha.add(character.gameObject);
		}
	}
	
	public virtual void OnEnable()
	{
		continueButton.OnClick += continueButtonClicked;
		replayButton.OnClick += replayButtonClicked;
	}
	
	public virtual void OnDisable()
	{
		// Disabling drops every listener of exit and replayMatch, so owners must subscribe again
		// after the view is re-enabled.
		exit.removeAll();
		replayMatch.removeAll();
	}
	
	public virtual void Start()
	{
		if(success)
			message.text = StringsStore.Get("practiceSuccess");
		else
			message.text = StringsStore.Get("practiceFail");
		
		// The icon is optional. The checks run in order boss, timing, service, placement and the
		// first match wins. If none match, the sprite keeps its prefab default.
		if(icon) {
			if(GameModes.isBoss(match.id))
				icon.SetSprite("70_icon_boss");
			else if(GameModes.isTiming(match.id))
				icon.SetSprite("70_icon_timing");
			else if(GameModes.isService(match.id))
				icon.SetSprite("70_icon_serve");
			else if(GameModes.isPlacement(match.id))
				icon.SetSprite("70_icon_acc");
		}
	}
	
	void continueButtonClicked()
	{
		exit.dispatch();
	}
	
	void replayButtonClicked()
	{
		replayMatch.dispatch(match);
	}

	public virtual float alpha {
		get {
			return _alpha.alpha;
		} set {
			_alpha.alpha = value;
		}
	}
}
