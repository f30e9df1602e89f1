/*
 * Shows a ranking popup that loads a character model asynchronously, parents it under
 * characterTransform at a fixed scale and position, and closes when the continue button is
 * clicked. create does its steps in order: it adds the popup, subscribes the model listener,
 * requests the model, shows the popup and hooks the button. On dismissal, popupDismissed is
 * dispatched before the object is destroyed.
 */
using System;

using UnityEngine;

[Serializable]
public class RankingDescription : MonoBehaviour
{

    public tk2dUIItem continueButton;

    public Transform characterTransform;

    /// <summary>
    /// Created in the constructor so callers can subscribe right after create returns; it is
    /// dispatched from hidePopup.
    /// </summary>
    public Signal0 popupDismissed;

    public PopUp popUp;


    public RankingDescription()
    {
        popupDismissed = new Signal0();
    }

    public static RankingDescription create(PlayerConfig playerConfig)
    {
        RankingDescription component = (RankingDescription)STUtils.createObject("Components/RankingDescription", typeof(RankingDescription));
        component.popUp = (PopUp)STUtils.AddComponentIfNotAdded(((Component)component).gameObject, typeof(PopUp));
        component.popUp.intensity = 3;
        ((SignalBase)CharacterModel.modelCreated).add(component.characterLoaded);
        CharacterModel.createAsync(playerConfig, CharacterModel.model7);
        component.popUp.show();
        component.start();
        return component;
    }

    private void characterLoaded(CharacterModel character)
    {
        float num = 0.515f;
        ((SignalBase)CharacterModel.modelCreated).remove(characterLoaded);
        STUtils.AddChild(characterTransform, character);

        character.transform.localScale = new Vector3(num, num, num);
        character.transform.localPosition = new Vector3(-9.69f, character.transform.localPosition.y, character.transform.localPosition.z);

        // Only y depends on character.female: it is -9.59 when true and -9.5 when false, while x
        // and z are the same for both.
        if (character.female)
        {
            character.transform.localPosition = new Vector3(character.transform.localPosition.x, -9.59f, character.transform.localPosition.z);
        }
        else
        {
            character.transform.localPosition = new Vector3(character.transform.localPosition.x, -9.5f, character.transform.localPosition.z);
        }
        character.transform.localPosition = new Vector3(character.transform.localPosition.x, character.transform.localPosition.y, -10.75f);
        character.gameObject.GetComponent<AnchorPoint>().anchor = new Vector2(0.5f, 0);
    }



    public virtual void start()
    {
        continueButton.OnClick += hidePopup;
    }

    public virtual void stop()
    {
        continueButton.OnClick -= hidePopup;
    }

    public virtual void hidePopup()
    {
        popupDismissed.dispatch();
        Destroy(gameObject);
    }
}
