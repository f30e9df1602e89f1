/*
 * Offer screen for entering a tournament with tokens. create instantiates the prefab, requests the
 * player's character asynchronously, stores the texts, counts and two colours, and calls start,
 * which attaches the play button and renders the texts. The title is split so that its first word
 * takes color1 and the remaining words take color2. A click detaches the button before dispatching
 * playTournament, so the signal fires once until start is called again.
 */
using System;
using System.Text;
using UnityEngine;
[Serializable]
public class PlayTournamentWithToken : MonoBehaviour
{
    public tk2dUIItem playButton;
    public tk2dTextMesh titleText;
    public tk2dTextMesh descriptionText;
    public tk2dTextMesh numberOfTokensText;
    public tk2dTextMesh numberOfPointsText;
    public Transform characterTransform;
    public Signal0 playTournament;
    string title;
    string description;
    int numberOfTokens;
    int numberOfPoints;
    Color color1;
    Color color2;

    public PlayTournamentWithToken()
    {
        playTournament = new Signal0();
    }

    public static PlayTournamentWithToken create(string title, string description, int numberOfTokens, int numberOfPoints, Color color1, Color color2, PlayerConfig playerConfig)
    {
        PlayTournamentWithToken temp = (PlayTournamentWithToken)STUtils.createObject("Components/PlayTournamentWithToken", typeof(PlayTournamentWithToken));
        CharacterModel.modelCreated.add(temp.characterLoaded);
        CharacterModel.createAsync(playerConfig, CharacterModel.model3);
        // A null title or description becomes an empty string so that setText can split it and
        // assign it.
        temp.title = title != null ? title : string.Empty;
        temp.description = description != null ? description : string.Empty;
        temp.numberOfTokens = numberOfTokens;
        temp.numberOfPoints = numberOfPoints;
        temp.color1 = color1;
        temp.color2 = color2;
        temp.start();
        return temp;
    }

    void characterLoaded(CharacterModel character)
    {
        var characterScale = 0.9f;
        CharacterModel.modelCreated.remove(characterLoaded);
        STUtils.AddChild(characterTransform, character);
        character.transform.localScale = new Vector3(characterScale, characterScale, characterScale);
        // Unlike NotEnoughTokens, the model is placed in local space: x -10.79 for a male and
        // -11.96 for a female, y -9.68 and z -10.75, at a uniform scale of 0.9.
        float positionX = !character.female ? -10.79f : -11.96f;
        Vector3 positionWithX = character.transform.localPosition;
        float positionY;
        positionWithX.x =  positionX;
        character.transform.localPosition = positionWithX;
        positionY = -9.68f;
        Vector3 positionWithY = character.transform.localPosition;
        positionWithY.y =  positionY;
        character.transform.localPosition = positionWithY;
        float positionZ = -10.75f;
        Vector3 positionWithZ = character.transform.localPosition;
        positionWithZ.z =  positionZ;
        character.transform.localPosition = positionWithZ;
        character.gameObject.GetComponent<AnchorPoint>().anchor = new Vector2( 0.5f , 0);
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

    void onPlayButtonClicked()
    {
        stop();
        playTournament.dispatch();
    }

    void setText()
    {
        // " "[0] is the space character. For "Grand Slam Final" the result is the color1 prefix
        // with "Grand " followed by the color2 prefix with "Slam Final ", including the trailing
        // space. An empty title gives the two prefixes separated by a single space.
        var buffer = title.Split(" "[0]);
        string temp = null;
        var temp2 = new StringBuilder();
        for ( int i = 0; i < buffer.Length; i++)
        {
            if (i == 0)
                temp = addColorToString(color1, buffer[i]) + " ";
            else
                temp2.Append(buffer[i] + " ");
        }

        titleText.text = temp + addColorToString(color2, temp2.ToString());
        descriptionText.text = description;
        // Every "#" in the "useTokens" string is replaced by the token count.
        numberOfTokensText.text = StringsStore.Get("useTokens").Replace("#", numberOfTokens.ToString());
        numberOfPointsText.text = StringsStore.Get("maxPointsAvailable") + " " + numberOfPoints.ToString();
    }

    string addColorToString(Color color, string str)
    {
        // The prefix is "^C" followed by STCommon.RGBAToHex of the colour.
        return "^C" + STCommon.RGBAToHex(color) + str;
    }

}
