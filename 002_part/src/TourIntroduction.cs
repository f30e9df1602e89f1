/*
 * Introduces a tournament by showing its title, description and winner points next to the player's
 * character, and starts a countdown. create asks for the character model asynchronously and then
 * calls prepare, which fills in the texts and resumes the Counter. When the count completes,
 * timeup hides the continue button. The owner calls start to hook the button, which raises enter,
 * and calls dispose to clear enter's listeners.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class TourIntroduction : MonoBehaviour
{
	public readonly Signal0 enter;
	public tk2dUIItem continueButton;
	public tk2dTextMesh description;
	public tk2dTextMesh title;
	public tk2dSprite logo;
	public Counter counter;
	public Transform characterTransform;
	public tk2dTextMesh points;
	private Tour data;
	private PlayerConfig playerConfig;
	
	public TourIntroduction()
	{
		enter = new Signal0();
	}
	
	static public TourIntroduction create(Tour tour, PlayerConfig playerConfig)
	{
		var view = ((TourIntroduction)(STUtils.createObject("Components/TourIntroduction", typeof(TourIntroduction))));
		CharacterModel.modelCreated.add(view.characterLoaded);
		CharacterModel.createAsync(playerConfig, CharacterModel.model3);
		view.prepare(tour, playerConfig);
		return view;
	}
	
	private void characterLoaded(CharacterModel character)
	{
		CharacterModel.modelCreated.remove(characterLoaded);
		STUtils.AddChild(characterTransform, character);
		character.transform.localPosition = Vector3.zero;
		character.transform.localScale = Vector3.one;
		character.gameObject.GetComponent<AnchorPoint>().anchor = new Vector2(0.5f, 0);
		// For a left-handed character, the whole characterTransform moves to world x -15 and keeps
		// its y and z.
		if (character.leftHanded)
		{
			var xPos = -15;
			float x;
			Vector3 _o5;
			_o5 = characterTransform.position;
			_o5.x = x = xPos;
			characterTransform.position = _o5;
		}
	}
	
	public virtual void prepare(Tour tour, PlayerConfig playerConfig)
	{
		data = tour;
		this.playerConfig = playerConfig;
		// tour must not be null here; only points or its winner may be missing.
		title.text = data.title;
		description.text = data.description;
		var pointsValue = string.Empty;
		// If winner is 250, the label reads the localized prefix, a space and 250; if either is
		// missing, it reads the prefix and a trailing space.
		if (tour != null && tour.points != null
			&& !RuntimeServices.EqualityOperator(tour.points.winner, null))
		{
			pointsValue = Convert.ToString(tour.points.winner);
		}
		points.text = (((StringsStore.Get("pointsValue:") + " ") + pointsValue)) as string;
		counter.onCountComplete.add(timeup);
		counter.resume();
	}
	
	public virtual void start()
	{
		continueButton.OnClick += new Action(onContinueClicked);
	}
	
	public virtual void stop()
	{
		continueButton.OnClick -= new Action(onContinueClicked);
	}
	
	private void onContinueClicked()
	{
		enter.dispatch();
	}
	
	public virtual void dispose()
	{
		if (enter != null)
		{
			enter.removeAll();
		}
	}
	
	private void timeup()
	{
		continueButton.gameObject.SetActive(false);
	}
}
