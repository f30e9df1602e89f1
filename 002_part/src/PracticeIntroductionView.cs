/*
 * Hosts the practice introduction panel. prepare finds the panel by object name, gives it the
 * MatchConfig from the current view data and listens for its continue signal. Continuing replaces
 * this view with PreMatch for boss matches, otherwise with the match's game view.
 */
using Boo.Lang;
using UnityEngine;

public class PracticeIntroductionView : ViewContainer
{
    private PracticeIntroduction introPanel;
    private MatchConfig matchConfig;

    public override void prepare()
    {
        base.prepare();
        introPanel = GameObject.Find("PracticeIntroduction").GetComponent<PracticeIntroduction>();
        matchConfig = (MatchConfig)((object)app.getCurrentViewData() as MatchConfig);
        introPanel.init(matchConfig);
        introPanel.continued.add(continueClicked);
        setBackgroundColour(ColourConfig.blue);
    }

    private void continueClicked()
    {
        showPreMatch();
    }

    public virtual void showPreMatch()
    {
        if (GameModes.isBoss(matchConfig.id))
        {
            app.replaceView("PreMatch", new Hash {
                {"matchConfig", matchConfig},
                {"bgColour", ColourConfig.blue}});
        }
        else
            app.replaceView(GameViewFactory.GameView(matchConfig), matchConfig);
    }

    public override void handleBackButton()
    {
        app.popView ();
    }
}
