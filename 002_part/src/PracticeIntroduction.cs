/*
 * Fills an introduction panel for one practice match. The title and message come from string keys
 * built from the match id, and an icon plus one diagram object are chosen by the mode's category
 * and level. Boss matches instead load a character model into the panel. Scene references left
 * unset in the inspector are looked up by object name in Awake. A caller obtains the panel and
 * calls init, which runs prepare. While the component is enabled, continue-button clicks are
 * forwarded through the continued signal.
 */
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

public class PracticeIntroduction : MonoBehaviour
{
    private MatchConfig matchConfig;
    public tk2dUIItem continueButton;
    public tk2dTextMesh title;
    public tk2dTextMesh message;
    public tk2dSprite icon;
    public Transform characterTransform;
    public GameObject practiceTiming1;
    public GameObject practiceTiming2;
    public GameObject practiceTiming4;
    public GameObject practicePlacement1;
    public GameObject practicePlacement2;
    public GameObject practicePlacement3;
    public GameObject practicePlacement4;
    public GameObject practicePlacement5;
    public GameObject practiceService1;
    public GameObject practiceService2;
    public GameObject practiceService3;
    public GameObject practiceService4;
    public GameObject practiceService5;
    public GameObject practiceService6;
    public GameObject courtOutline;

    /// <summary>
    /// Listeners such as PracticeIntroductionView subscribe here to react to the continue button.
    /// </summary>
    public readonly Signal0 continued;

    public PracticeIntroduction()
    {
        // Being readonly, the signal can only be assigned in the constructor or an initializer.
        continued = new Signal0();
    }

    public static PracticeIntroduction create(MatchConfig matchConfig)
    {
        PracticeIntroduction result = null;
        // init runs right after the cast, so the returned panel is already filled for the given
        // match.
        result = (PracticeIntroduction)STUtils.createObject("components/PracticeIntroduction", typeof(PracticeIntroduction));
        result.init(matchConfig);
        return result;
    }

    public virtual void Awake()
    {
        // Unity's bool conversion treats destroyed objects as missing too. GameObject.Find only
        // sees active objects, so a missing one makes GetComponent throw a NullReferenceException.
        if (!continueButton)
            continueButton = GameObject.Find("ContinueButton").GetComponent<tk2dUIItem>();
        if (!title)
            title = GameObject.Find("Title").GetComponent<tk2dTextMesh>();
        if (!message)
            message = GameObject.Find("Message").GetComponent<tk2dTextMesh>();
        if (!icon)
            icon = GameObject.Find("Icon").GetComponent<tk2dSprite>();
        if (!courtOutline)
            courtOutline = GameObject.Find("courtOutline");
    }

    public virtual void init(MatchConfig matchConfig)
    {
        this.matchConfig = matchConfig;
        prepare();
    }

    public virtual void prepare()
    {
        // With no match, the panel is left unfilled.
        if (RuntimeServices.EqualityOperator(matchConfig, null))
            return;

        // An id of 5, for example, reads the keys "intro5" and "intro5b".
        title.text = StringsStore.Get("intro" + matchConfig.id);
        message.text = StringsStore.Get("intro" + matchConfig.id + "b");
        // The outline is on by default; only the boss branch turns it off.
        courtOutline.SetActive(true);
        // Categories are tested in else-if order, so only the first matching category applies. A
        // level matching none of its branches still gets the icon but no diagram.
        if (GameModes.isTiming(matchConfig.id))
        {
            icon.SetSprite("70_icon_timing");

            if (GameModes.isNovice(matchConfig.id))
                practiceTiming1.SetActive(true);
            else if (GameModes.isIntermediate(matchConfig.id) || GameModes.isAdvance(matchConfig.id))
                practiceTiming2.SetActive(true);
            else if (GameModes.isNovice2(matchConfig.id) || GameModes.isIntermediate2(matchConfig.id) || GameModes.isAdvanced2(matchConfig.id))
                practiceTiming4.SetActive(true);
        }
        else if (GameModes.isService(matchConfig.id))
        {
            icon.SetSprite("70_icon_serve");

            if (GameModes.isNovice(matchConfig.id))
                practiceService1.SetActive(true);
            else if (GameModes.isNovice2(matchConfig.id))
                practiceService4.SetActive(true);
            else if (GameModes.isIntermediate(matchConfig.id))
                practiceService2.SetActive(true);
            else if (GameModes.isIntermediate2(matchConfig.id))
                practiceService5.SetActive(true);
            else if (GameModes.isAdvance(matchConfig.id))
                practiceService3.SetActive(true);
            else if (GameModes.isAdvanced2(matchConfig.id))
                practiceService6.SetActive(true);
        }
        else if (GameModes.isPlacement(matchConfig.id))
        {
            icon.SetSprite("70_icon_acc");
            if (GameModes.isNovice(matchConfig.id))
                practicePlacement1.SetActive(true);
            else if (GameModes.isNovice2(matchConfig.id))
                practicePlacement4.SetActive(true);
            else if (GameModes.isIntermediate(matchConfig.id))
                practicePlacement2.SetActive(true);
            else if (GameModes.isIntermediate2(matchConfig.id))
                practicePlacement5.SetActive(true);
            else if (GameModes.isAdvance(matchConfig.id) || GameModes.isAdvanced2(matchConfig.id))
                practicePlacement3.SetActive(true);
        }
        else if (GameModes.isBoss(matchConfig.id))
        {
            courtOutline.SetActive(false);
            icon.SetSprite("70_icon_boss");
            // The handler is registered on the static signal before the asynchronous creation
            // starts, so the callback cannot be missed.
            CharacterModel.modelCreated.add(initCompleted);
            CharacterModel.createAsync((CommonPlayerConfig)matchConfig.player, CharacterModel.model3);
        }
    }

    private void initCompleted(CharacterModel character)
    {
        // Unsubscribing first stops this panel from reparenting models created later by other
        // screens through the same static signal.
        CharacterModel.modelCreated.remove(initCompleted);
        // The model is placed under characterTransform at zero local position with unit scale.
        character.gameObject.transform.parent = characterTransform;
        character.gameObject.GetComponent<AnchorPoint>().anchor = new Vector3(0.5f, 0f);
        character.gameObject.transform.localScale = Vector3.one;
        character.gameObject.transform.localPosition = Vector3.zero;
    }

    public virtual void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler across enable
        // and disable cycles.
        continueButton.OnClick += onContinueButtonClicked;
    }

    public virtual void OnDisable()
    {
        // Unity calls OnDisable before OnDestroy, so the handler is removed while continueButton
        // is still set.
        stop();
    }

    void stop()
    {
        continueButton.OnClick -= onContinueButtonClicked;
    }

    public virtual void OnDestroy()
    {
        continueButton = null;
        title = null;
        message = null;
        icon = null;
    }

    private void onContinueButtonClicked()
    {
        continued.dispatch();
    }
}
