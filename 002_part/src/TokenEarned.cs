/*
 * Shows a popup with the number of tokens earned beside the player's character; for the third boss
 * match it shows a progression message instead. create fills in and places the texts, asks for a
 * character model asynchronously and shows the popup. Continue unhooks the buttons, raises
 * popupDismissed and hides the popup. The object is destroyed only once the popup reports
 * hideComplete.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TokenEarned : MonoBehaviour
{
	public tk2dUIItem continueButton;
	public tk2dTextMesh numberOfTokens;
	public tk2dTextMesh tokenMessageText;
	public Transform characterTransform;
	public PopUp popUp;
	
	public Signal0 popupDismissed;
	
	public TokenEarned()
	{
		popupDismissed = new Signal0();
	}
	
	static public TokenEarned create(int numberOfTokens, PlayerConfig playerConfig, bool is3rdBossMatchPopup)
	{
		var view = ((TokenEarned)(STUtils.createObject("Components/TokenEarned", typeof(TokenEarned))));
		view.popUp = ((PopUp)(STUtils.AddComponentIfNotAdded(view.gameObject, typeof(PopUp))));
		view.popUp.intensity = 3;
		// Destruction is tied to the end of hiding rather than to the click.
		view.popUp.hideComplete.addOnce(delegate
				{
					UnityEngine.Object.Destroy(view.gameObject);
				});
		// For example, 3 gives "3 " followed by the localized tokens word.
		view.numberOfTokens.text = (((numberOfTokens.ToString() + " ") + StringsStore.Get("tokens"))) as string;
		view.tokenMessageText.text = ((is3rdBossMatchPopup) ? StringsStore.Get("progressedToProMessage") : StringsStore.Get("tokenEarned")) as string;
		// The longer progression message needs both labels moved to fixed positions.
		if (is3rdBossMatchPopup)
		{
			view.tokenMessageText.gameObject.transform.localPosition = new Vector3(-3.43f, -5.36f, 0);
			view.numberOfTokens.gameObject.transform.localPosition = new Vector3(6.21f, -6.88f, 0);
		}
		CharacterModel.modelCreated.add(view.characterLoaded);
		CharacterModel.createAsync(playerConfig, CharacterModel.model4);
		view.popUp.show();
		view.start();
		return view;
	}
	
	/// <summary>
	/// One scale of 0.585 is used for every model, whatever its gender, followed by a fixed local
	/// position.
	/// </summary>
	private void characterLoaded(CharacterModel character)
	{
		var modelScale = 0.585f;
		CharacterModel.modelCreated.remove(characterLoaded);
		STUtils.AddChild(characterTransform, character);
		character.transform.localScale = new Vector3(modelScale, modelScale, modelScale);
		var xPos = -10.73f;
		float x;
		Vector3 _o3;
		float y;
		Vector3 _o4;
		float z;
		_o3 = character.transform.localPosition;
		_o3.x = x = xPos;
		character.transform.localPosition = _o3;
		y = -9.63f;
		_o4 = character.transform.localPosition;
		_o4.y = y = -9.63f;
		character.transform.localPosition = _o4;
		z = -10.75f;
		_o4 = character.transform.localPosition;
		_o4.z = z = -10.75f;
		character.transform.localPosition = _o4;
		character.gameObject.GetComponent<AnchorPoint>().anchor = new Vector2(0.5f, 0);
	}
	
	public virtual void start()
	{
		continueButton.OnClick += new Action(onContinueButtonClicked);
		continueButton.OnClick += new Action(popUp.hide);
	}
	
	public virtual void stop()
	{
		continueButton.OnClick -= new Action(onContinueButtonClicked);
		continueButton.OnClick -= new Action(popUp.hide);
	}
	
	private void onContinueButtonClicked()
	{
		// stop runs first, so later clicks do nothing. The popUp.hide handler still runs for this
		// click, because the event had already taken its invocation list before the removal.
		stop();
		popupDismissed.dispatch();
	}
}
