/*
 * Shows a tournament invitation with a two-colour title, a description, a wild-card count, the
 * maximum points, a loaded character and a play button. The static create builds the view,
 * subscribes it to character creation, requests the model, stores the texts and colours, and then
 * calls start. start fills the texts and hooks the button. The first click unhooks the button and
 * raises playTournament, so one view reports at most one play request.
 */
using System.Text;
using UnityEngine;

[System.Serializable]
public class PlayTournamentWithWildCard : MonoBehaviour
{
	public tk2dUIItem playButton;
	public tk2dTextMesh titleText;
	public tk2dTextMesh descriptionText;
	public tk2dTextMesh wildCardText;
	public tk2dTextMesh numberOfPointsText;
	public Transform characterTransform;
	public Signal0 playTournament;
	private string title;
	private string description;
	private int totalWildCards;
	private int availableWildCards;
	private int numberOfPoints;
	private Color color1;
	private Color color2;
	
	public PlayTournamentWithWildCard() {
		// The signal is created in the constructor so it exists before create returns and callers
		// can subscribe at once.
		playTournament = new Signal0();
	}
	
	public static PlayTournamentWithWildCard create(string title, string description, int totalWildCards, int availableWildCards, int numberOfPoints, Color color1, Color color2, PlayerConfig playerConfig)
	{
		PlayTournamentWithWildCard view = (PlayTournamentWithWildCard)STUtils.createObject("Components/PlayTournamentWithWildCard", typeof(PlayTournamentWithWildCard));
		// Subscribes before the model is requested, so the creation notification has a listener
		// when it arrives.
		CharacterModel.modelCreated.add(new CallableDelegate(view.characterLoaded));
		CharacterModel.createAsync(playerConfig, CharacterModel.model7);
		view.title = title;
		view.description = description;
		view.totalWildCards = totalWildCards;
		view.availableWildCards = availableWildCards;
		view.numberOfPoints = numberOfPoints;
		view.color1 = color1;
		view.color2 = color2;
		// start must come after the fields are set, because setText reads title, description and
		// the counts.
		view.start();
		
		return view;
	}
	
	private void characterLoaded(CharacterModel character)
	{
		float s = 0.65f;
		CharacterModel.modelCreated.remove(new CallableDelegate(characterLoaded));
		STUtils.AddChild(characterTransform, character);
		//Scaling down of player
		character.transform.localScale = new Vector3(s, s, s);
		//Moving player towards left
		float xPosition = -12.01f;
		float yPosition = -9.68f;
		float zPosition = -10.75f;
		
		character.transform.localPosition = new Vector3(
			xPosition = xPosition, 
			yPosition = yPosition, 
			zPosition = zPosition);
		// This assumes the character already carries an AnchorPoint component; GetComponent
		// returns null otherwise and the assignment throws.
		character.gameObject.GetComponent<AnchorPoint>().anchor = new Vector2(0.5f, 0);
	}
	
	public virtual void start()
	{
		playButton.OnClick += onPlayButtonClicked;
		setText();
	}
	
	public virtual void stop()
	{
		playButton.OnClick -= onPlayButtonClicked;
	}
	
	private void onPlayButtonClicked()
	{
		// Unhooks first, so a second click cannot dispatch again.
		stop();
		playTournament.dispatch();
	}
	
	private void setText()
	{
		string wordFromFirstColor = null;
		StringBuilder sb = new StringBuilder();
		// Splits on the single space character. The first word is coloured with color1 and the
		// remaining words with color2, each followed by a space. For example, "Grand Slam Open"
		// gives the color1 prefix with "Grand " and then the color2 prefix with "Slam Open ".
		string[] words = title.Split(" "[0]);
		for(int i = 0; i < words.Length; i++)
			if (i == 0)
				wordFromFirstColor = addColorToString(color1, words[i]) + " ";
			else
				sb.Append(words[i] + " ");

		titleText.text = wordFromFirstColor + addColorToString(color2, sb.ToString());
		descriptionText.text = description;
		// The localized string is used as a format string, with available wild cards as {0} and
		// the total as {1}.
		wildCardText.text = string.Format(StringsStore.Get("useWildCards"), availableWildCards.ToString(), totalWildCards.ToString());
		numberOfPointsText.text = StringsStore.Get("maxPointsAvailable") + " " + numberOfPoints.ToString();
	}
	
	private string addColorToString(Color color, string str)
	{
		// Prefixes str with the "^C" marker and the hex form of the colour, which the text mesh
		// reads as an inline colour code.
		return "^C" + STCommon.RGBAToHex(color) + str;
    }
}
