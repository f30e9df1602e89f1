/***** PracticeGameView *****/

using System;
using UnityEngine;
using Boo.Lang;

/// <summary>
/// Game view for one practice match. prepare builds the game from the current view's MatchConfig.
/// When the court has loaded, an explanatory overlay chosen by the match's mode and level is shown.
/// start fades that overlay out, and the match only begins once the fade completes.
/// </summary>
public class PracticeGameView : GameViewBase
{
    /// <summary>
    /// Overlay instance created in createTip; removeTip fades it out and destroys its GameObject.
    /// </summary>
    private PracticeExplanatoryGraphics tip;

    public override void prepare()
    {
        base.prepare();
        // prepared stays false until courtLoaded sets it, after the overlay exists and engine
        // loading has been requested.
        prepared = false;
        // The view data is expected to be the MatchConfig passed by PracticeIntroductionView when
        // it replaced itself with this view; the as-cast yields null for any other type.
        init((MatchConfig)((object)app.getCurrentViewData() as MatchConfig));
        initMatch();
    }

    private void init(MatchConfig match)
    {
        this.match = match;
        app.storeManager.matchConfigurator.configureMatch(match);
    }

    /// <summary>
    /// addListeners runs before loadCourt, so the handlers are in place when court loading begins.
    /// </summary>
    private void initMatch()
    {
        game = createTennisGame(match);
        game.initialise(match);
        addListeners();
        game.loadCourt();
    }

    /// <summary>
    /// The overlay is built before the engine loads, and prepared is set only after both steps.
    /// </summary>
    protected override void courtLoaded(CourtBackgroundCreator bgCreator)
    {
        createTip(bgCreator);
        game.loadEngine();
        prepared = true;
    }

    public override void start()
    {
        base.start();
        // Invoke looks the method up by its string name, so renaming removeTip silently stops the
        // overlay from ever being removed.
        Invoke("removeTip", 1.5f);
    }

    private void removeTip()
    {
        // If no branch in createTip assigned a fade (a match id matching none of them), nothing
        // below runs: the overlay stays and startMatch is not called from here.
        if ((UnityEngine.Object)(object)tip.fadeTransition != (UnityEngine.Object)null)
        {
            // The completion handler is registered before the coroutine starts, so the completion
            // cannot be missed. It restores the objects hidden for the tip, destroys the overlay,
            // then starts the match.
            tip.fadeTransition.complete.addOnce(delegate
            {
                game.setVisibleObjectsFortip(true);
                UnityEngine.Object.Destroy(tip.gameObject);
                startMatch();
            });
            StartCoroutine(tip.fadeTransition.transit(1f, 0f, 1.5f, false));
        }
    }

    /// <summary>
    /// The game is started and logged before resume is dispatched on its message bus.
    /// </summary>
    private void startMatch()
    {
        game.start();
        logStartMatch();
        game.getMessageBus().resume.dispatch();
    }

    private void createTip(CourtBackgroundCreator bgCreator)
    {
        // Unity names instantiated objects with a "(Clone)" suffix; the rename restores the plain
        // name.
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Entity/PracticeExplanatoryGraphics"));
        gameObject.name = "PracticeExplanatoryGraphics";
        tip = gameObject.GetComponent<PracticeExplanatoryGraphics>();

        // The three category checks are separate ifs rather than else-ifs. An id matching several
        // categories would get every matching panel activated, and the last block's FadeTransition
        // would end up in tip.fadeTransition. Within timing, intermediate2 and advanced2 use the
        // placement panel.
        if (GameModes.isTiming(match.id))
            if (GameModes.isNovice(match.id) || GameModes.isNovice2(match.id)) {
                tip.fadeTransition = tip.practiceTiming1.AddComponent<FadeTransition>();
                tip.practiceTiming1.SetActive(true);
            }
            else if (GameModes.isAdvance(match.id) || GameModes.isIntermediate(match.id)) {
                tip.fadeTransition = tip.practiceTiming2.AddComponent<FadeTransition>();
                tip.practiceTiming2.SetActive(true);
            }
            else if (GameModes.isIntermediate2(match.id) || GameModes.isAdvanced2(match.id)) {
                tip.fadeTransition = tip.practicePlacement1.AddComponent<FadeTransition>();
                tip.practicePlacement1.SetActive(true);
            }
        // Every placement level also enables a target quad. It is the far-left quad for most
        // levels and the near-half-left quad for intermediate2. Novice and novice2 produce
        // identical setups.
        if (GameModes.isPlacement(match.id))
            if (GameModes.isAdvance(match.id)) {
                tip.fadeTransition = tip.practicePlacement3.AddComponent<FadeTransition>();
                tip.practicePlacement3.SetActive(true);
                tip.farLeftQuad.SetActive(true);
            }
            else if (GameModes.isAdvanced2(match.id)) {
                tip.fadeTransition = tip.practicePlacement2.AddComponent<FadeTransition>();
                tip.practicePlacement2.SetActive(true);
                tip.farLeftQuad.SetActive(true);
            }
            else if (GameModes.isIntermediate(match.id)) {
                tip.fadeTransition = tip.practicePlacement2.AddComponent<FadeTransition>();
                tip.practicePlacement2.SetActive(true);
                tip.farLeftQuad.SetActive(true);
            }
            else if (GameModes.isIntermediate2(match.id)) {
                tip.fadeTransition = tip.practicePlacement5.AddComponent<FadeTransition>();
                tip.practicePlacement5.SetActive(true);
                tip.nearHalfLeftQuad.SetActive(true);
            }
            else if (GameModes.isNovice(match.id)) {
                tip.fadeTransition = tip.practicePlacement1.AddComponent<FadeTransition>();
                tip.practicePlacement1.SetActive(true);
                tip.farLeftQuad.SetActive(true);
            }
            else if (GameModes.isNovice2(match.id)) {
                tip.fadeTransition = tip.practicePlacement1.AddComponent<FadeTransition>();
                tip.practicePlacement1.SetActive(true);
                tip.farLeftQuad.SetActive(true);
            }

        // Most service levels pair their panel with the near-left quad. Novice2 shows only a
        // placement panel, and advanced2 shows the court marking instead of a quad.
        if (GameModes.isService(match.id))
            if (GameModes.isAdvance(match.id)) {
                tip.fadeTransition = tip.practiceService3.AddComponent<FadeTransition>();
                tip.practiceService3.SetActive(true);
                tip.nearLeftQuad.SetActive(true);
            }
            else if (GameModes.isIntermediate(match.id)) {
                tip.fadeTransition = tip.practiceService2.AddComponent<FadeTransition>();
                tip.practiceService2.SetActive(true);
                tip.nearLeftQuad.SetActive(true);
            }
            else if (GameModes.isNovice(match.id) ) {
                tip.fadeTransition = tip.practiceService1.AddComponent<FadeTransition>();
                tip.practiceService1.SetActive(true);
                tip.nearLeftQuad.SetActive(true);
            }
            else if(GameModes.isNovice2(match.id)) {
                tip.fadeTransition = tip.practicePlacement1.AddComponent<FadeTransition>();
                tip.practicePlacement1.SetActive(true);
            }
            else if(GameModes.isIntermediate2(match.id)) {
                tip.fadeTransition = tip.practicePlacement5.AddComponent<FadeTransition>();
                tip.practicePlacement5.SetActive(true);
                tip.nearLeftQuad.SetActive(true);
            }
            else if (GameModes.isAdvanced2(match.id)) {
                tip.fadeTransition = tip.practicePlacement1.AddComponent<FadeTransition>();
                tip.practicePlacement1.SetActive(true);
                tip.courtMarking.SetActive(true);
            }
    }

    /// <summary>
    /// Empty override: this view does no match saving through this hook.
    /// </summary>
    protected override void saveMatch()
    {
    }

     /// <summary>
     /// Back is delegated to the running game rather than closing the view here.
     /// </summary>
     public override void handleBackButton()
    {
        game.handleBackButton();
    }
}
