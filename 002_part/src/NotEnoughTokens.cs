/*
 * Screen offered when the player lacks tokens. create instantiates the prefab, requests the
 * player's character model asynchronously and attaches both buttons at once. The buy and earn
 * buttons only forward their clicks through purchaseWildCard and earnThroughChallenge, and stop
 * detaches them again.
 */
using UnityEngine;
using System;
[Serializable]
public class NotEnoughTokens : MonoBehaviour
{

    public tk2dUIItem buyButton;
    public tk2dUIItem earnButton;
    public Transform characterTransform;
    public Signal0 purchaseWildCard;
    public Signal0 earnThroughChallenge;

    public NotEnoughTokens()
    {
        purchaseWildCard = new Signal0();
        earnThroughChallenge = new Signal0();
    }

    public static NotEnoughTokens create(PlayerConfig playerConfig)
    {
        NotEnoughTokens temp = (NotEnoughTokens)STUtils.createObject("Components/NotEnoughTokens", typeof(NotEnoughTokens));
        CharacterModel.modelCreated.add(temp.characterLoaded);
        CharacterModel.createAsync(playerConfig, CharacterModel.model5);
        temp.start();
        return temp;
    }

    void characterLoaded(CharacterModel character)
    {
        var characterScale = 0.725f;
        // modelCreated is static, so removing the handler on its first call keeps models created
        // later by other screens from being attached here.
        CharacterModel.modelCreated.remove(characterLoaded);
        STUtils.AddChild(characterTransform, character);
        // The model is scaled to 0.725 on every axis and placed in world space at x -11.87376,
        // with y -9.31 for a female and -9.28 for a male. The anchor (0.5, 0) pins it at its
        // bottom centre.
        character.transform.localScale = new Vector3(characterScale, characterScale, characterScale);
        float positionX = -11.87376f;
        Vector3 positionWithX = character.transform.position;
        float positionY;
        positionWithX.x =  positionX;
        character.transform.position = positionWithX;
        positionY = character.female ? -9.31f : -9.28f;
        Vector3 positionWithY = character.transform.position;
        positionWithY.y =  positionY;
        character.transform.position = positionWithY;
        character.gameObject.GetComponent<AnchorPoint>().anchor = new Vector2( 0.5f , 0);
    }

    public virtual void start()
    {
        buyButton.OnClick += onBuyButtonClicked;
        earnButton.OnClick += onEarnButtonClicked;
    }

    public virtual void stop()
    {
        buyButton.OnClick -= onBuyButtonClicked;
        earnButton.OnClick -= onEarnButtonClicked;
    }

    void onBuyButtonClicked()
    {
        purchaseWildCard.dispatch();
    }

    void onEarnButtonClicked()
    {
        earnThroughChallenge.dispatch();
    }

}
