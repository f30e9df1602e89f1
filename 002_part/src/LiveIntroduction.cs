/*
 * Builds and drives the introduction screen for a live event. create instantiates the prefab, asks
 * for the player's character model asynchronously and fills the texts, countdown and badge through
 * prepare. When the model arrives, characterLoaded parents it under characterTransform and moves
 * that transform sideways by gender and handedness. start and stop attach or detach the continue
 * button and resume or pause the countdown, and a click is forwarded through enter. When the
 * countdown completes, the continue button is hidden.
 */
using System;
using UnityEngine;
[Serializable]
public class LiveIntroduction : MonoBehaviour
{
    public tk2dUIItem continueButton;
    public tk2dTextMesh description;
    public tk2dTextMesh title;
    public tk2dSprite logo;
    public Counter counter;
    public Transform characterTransform;
    public tk2dSprite dailyChallengeImage;
    public Signal0 enter = new Signal0();
    LiveEvent data;
    MatchConfig matchConfig;

    public static LiveIntroduction create(LiveEvent liveEvent, MatchConfig matchConfig)
    {
        LiveIntroduction temp = (LiveIntroduction)STUtils.createObject("Components/LiveIntroduction", typeof(LiveIntroduction));
        // characterLoaded is subscribed before the model is requested, so it is in place whenever
        // the model is delivered, and it unsubscribes itself on its first call.
        CharacterModel.modelCreated.add(temp.characterLoaded);
        CharacterModel.createAsync(matchConfig.player, CharacterModel.model3);
        // create does not call start, so the continue button stays unattached until a caller does.
        temp.prepare(liveEvent, matchConfig);
        return temp;
    }

    void characterLoaded(CharacterModel character)
    {
        CharacterModel.modelCreated.remove(characterLoaded);
        STUtils.AddChild(characterTransform, character);
        character.transform.localPosition = Vector3.zero;
        character.transform.localScale = Vector3.one;
        character.gameObject.GetComponent<AnchorPoint>().anchor = new Vector2(0.5f, 0);

        // Final x positions: a right-handed male gets -10.8, a left-handed male first gets -10.8
        // and then -15.5 below, a left-handed female gets -14.7, and a right-handed female keeps
        // the prefab position.
        if ( ! character.female){
            float maleX = -10.8f;
            Vector3 malePosition = characterTransform.position;
            malePosition.x =  maleX;
            characterTransform.position = malePosition;
        }

        if ( character.leftHanded)
        if (character.female){
            float leftHandedFemaleX = -14.7f;
            Vector3 leftHandedFemalePosition = characterTransform.position;
            leftHandedFemalePosition.x =  leftHandedFemaleX;
            characterTransform.position = leftHandedFemalePosition;
        }
        else{
            float leftHandedMaleX = -15.5f;
            Vector3 leftHandedMalePosition = characterTransform.position;
            leftHandedMalePosition.x =  leftHandedMaleX;
            characterTransform.position = leftHandedMalePosition;
        }


    }

    public virtual void prepare(LiveEvent liveEvent, MatchConfig matchConfig)
    {
        data = liveEvent;
        this.matchConfig = matchConfig;
        title.text = data.title;

        if(data.description != null)
		    description.text = data.description;

        // The remaining time is endTime minus now, both as uint: with endTime 1000 and now 940 the
        // counter starts at 60. For an event that has already ended, the counter is hidden and
        // timeup is never wired.
        if(data.endTime > (uint)timestamp.now())
        {
            counter.reset((uint)(data.endTime - (uint)timestamp.now()));
            counter.onCountComplete.add( timeup );
            counter.resume();
        }
        else
            counter.gameObject.SetActive(false);

        // Token events hide the badge; other events show the crown for daily challenges and the
        // levels icon otherwise.
        if(!data.isToken)
            dailyChallengeImage.SetSprite(!data.isDaily ? "270_icon_levels" : "270_icon_crown");
        else
            dailyChallengeImage.gameObject.SetActive(false);
    }

    public virtual void start()
    {
        continueButton.OnClick += onContinueClicked;
        counter.resume();
    }

    public virtual void stop()
    {
        continueButton.OnClick -= onContinueClicked;
        counter.pause();
    }

    void onContinueClicked()
    {
        enter.dispatch();
    }

    public virtual void dispose()
    {
        if(enter != null) enter.removeAll();
    }

    void timeup()
    {
        continueButton.gameObject.SetActive(false);
    }
}
