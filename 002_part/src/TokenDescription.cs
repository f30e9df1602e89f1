/*
 * Shows a popup that explains tokens, with the player's character and a continue button. create
 * builds the view from a prefab, shows it through a PopUp and asks for a character model
 * asynchronously; characterLoaded places the model when it arrives. Pressing continue raises
 * continuePressed, destroys the object and hides the popup.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TokenDescription : MonoBehaviour
{
	public tk2dUIItem continueButton;
	public Transform characterTransform;
	public PopUp popUp;
	
	public Signal0 continuePressed;
	
	public TokenDescription()
	{
		continuePressed = new Signal0();
	}
	
	static public TokenDescription create(PlayerConfig playerConfig)
	{
		var view = ((TokenDescription)(STUtils.createObject("Components/TokenDescription", typeof(TokenDescription))));
		view.popUp = ((PopUp)(STUtils.AddComponentIfNotAdded(view.gameObject, typeof(PopUp))));
		view.popUp.intensity = 3;
		// The listener is added before createAsync so it is already in place however soon the
		// model is created; characterLoaded removes itself after the first call.
		CharacterModel.modelCreated.add(view.characterLoaded);
		CharacterModel.createAsync(playerConfig, CharacterModel.model3);
		view.popUp.show();
		view.start();
		return view;
	}
	
	private void characterLoaded(CharacterModel character)
	{
		// Female models get a scale of 0.75 and others 0.73; all then take the same fixed local
		// position under characterTransform.
		var modelScale = character.female ? 0.75f : 0.73f;
		CharacterModel.modelCreated.remove(characterLoaded);
		STUtils.AddChild(characterTransform, character);
		character.transform.localScale = new Vector3(modelScale, modelScale, modelScale);
		var xPos = -9.69f;
		float x;
		Vector3 _o1;
		float y;
		Vector3 _o2;
		float z;
		_o1 = character.transform.localPosition;
		_o1.x = x = xPos;
		character.transform.localPosition = _o1;
		y = -9.66f;
		_o2 = character.transform.localPosition;
		_o2.y = y = -9.66f;
		character.transform.localPosition = _o2;
		z = -10.75f;
		_o2 = character.transform.localPosition;
		_o2.z = z = -10.75f;
		character.transform.localPosition = _o2;
		character.gameObject.GetComponent<AnchorPoint>().anchor = new Vector2(0.5f, 0);
	}
	
	public virtual void start()
	{
		// Handlers run in the order they were added: first the signal and Destroy, then
		// popUp.hide. Unity waits until the end of the frame to destroy the object, so hide still
		// runs.
		continueButton.OnClick += new Action(onContinueButtonClicked);
		continueButton.OnClick += new Action(popUp.hide);
	}
	
	public virtual void stop()
	{
		// New delegates can be removed this way because delegates compare equal by target and
		// method.
		continueButton.OnClick -= new Action(onContinueButtonClicked);
		continueButton.OnClick -= new Action(popUp.hide);
	}
	
	private void onContinueButtonClicked()
	{
		continuePressed.dispatch();
		UnityEngine.Object.Destroy(gameObject);
	}
}
