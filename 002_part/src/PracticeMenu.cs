/*
 * Builds the practice menu. prepare shows the player's name and avatar model, fills a centered
 * list with a leading tutorial tile plus one tile per practice match from stored progress, and
 * scrolls to a saved or newly unlocked tile. start and stop attach and detach the tile selection
 * handler on every renderer. A selected match receives its finish system and score handler, the
 * menu position is saved, and the introduction view is pushed. Boss matches also go through
 * app.startMatch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

public class PracticeMenu : ViewContainer
{
    private CenteredList menu;
    public TextMesh playerName;
    public tk2dUIItem settingsButton;
    private TrainingService trainingService;

    public override void prepare()
    {
        base.prepare();

        // The store manager is read right below, so the app is initialised first when it is
        // missing.
        if (RuntimeServices.EqualityOperator(app.storeManager, null))
            app.init();

        PlayerAccount player = app.storeManager.accountStore.retrievePlayer();
        playerName.text =  player.displayName.ToUpper();

        // The handler is registered before createAsync so the created model is received.
        CharacterModel.modelCreated.add(characterLoaded);
        CharacterModel.createAsync((CommonPlayerConfig)player.avatar, CharacterModel.model3);

        menu = new CenteredList(GameObject.Find("Scroller"));
        setMenuData();
        checkForUpsellPopups();
    }

    private void characterLoaded(CharacterModel character)
    {
        // Removing the handler first stops later model creations from being parented here.
        CharacterModel.modelCreated.remove(characterLoaded);
        // parent char to transform
        STUtils.AddChild(GameObject.Find("CharacterTransform"), character);
        character.transform.localPosition = Vector3.zero;
        character.transform.localScale = Vector3.one;
        character.gameObject.GetComponent<AnchorPoint>().anchor = new Vector2(0.5f, 0f);
    }

    public override void start()
    {
        base.start();
        // Each renderer is cast to PracticeItemRenderer, so a renderer of another type throws an
        // InvalidCastException.
        for(int i = 0; i < menu.itemRenderers.Count; i++)
        {
            PracticeItemRenderer itemRenderer = (PracticeItemRenderer)((object)menu.itemRenderers[i]);
            itemRenderer.matchSelected.add(matchSelected);
        }
        settingsButton.OnClick += showChangeAppearanceView;
    }

    /// <summary>
    /// matchSelected calls this before navigating, so no further tile selections are handled once
    /// one is chosen.
    /// </summary>
    public override void stop()
    {
        for(int i = 0; i < menu.itemRenderers.Count; i++)
        {
            PracticeItemRenderer itemRenderer = (PracticeItemRenderer)((object)menu.itemRenderers[i]);
            itemRenderer.matchSelected.remove(matchSelected);
        }
        settingsButton.OnClick -= showChangeAppearanceView;
        base.stop();
    }

    public override void dispose()
    {
        // The null check and reset let dispose run more than once.
        if (menu != null)
        {
            menu.dispose();
            menu = null;
        }
        base.dispose();
    }

     public override void handleBackButton()
    {
        app.replaceView("MainMenu");
    }

    private void setMenuData()
    {
        if (RuntimeServices.EqualityOperator(app.storeManager, null))
            app.init();

        STPlayer player = app.storeManager.accountStore.retrievePlayer();
        bool female = player.avatar.female;

        // Matches come from the "practice" mode list, using the male or female player key from the
        // avatar.
        System.Collections.Generic.List<MatchConfig> list = app.storeManager.playersStore.retrieveModePlayer("practice", (!female ? "youMale" : "youFemale"));
        Hashtable record = app.storeManager.progressStore.retrieveAllPractice();
        // Starts at -1 so the tutorial tile brings it to 0.
        int unlocked = - 1;
        System.Collections.Generic.List<PracticeTileData> playersLocked = new System.Collections.Generic.List<PracticeTileData>();
        // True at the start, so the first real match follows the always-completed tutorial tile
        // and is unlocked.
        bool isNextToCompleted = true;
        // Index -1 produces the tutorial tile, which has a null match and is always unlocked and
        // completed.
        for(int i = -1; i < list.Count; i++)
        {
            PracticeTileData practiceTileData = new PracticeTileData();
            BestResultPractice bestResult = null;
            if(i == -1)
            {
                practiceTileData.match = null;
                practiceTileData.isLocked = false;
                practiceTileData.isCompleted = true;
                playersLocked.Add(practiceTileData);
                unlocked++;
                continue;
            }
            practiceTileData.match = list[i];
            BestResultPractice trainingComplete = app.storeManager.progressStore.retrievePractice(practiceTileData.match.id);
            practiceTileData.match.isReplay = ((!(RuntimeServices.EqualityOperator(trainingComplete, null))) && (trainingComplete.complete));
            if(record.Contains(list[i].id))
            {
                bestResult = (BestResultPractice)((object)record[list[i].id] as BestResultPractice);
            }
            // A stored progress record unlocks a tile and supplies its completion and stars; with
            // no record the tile is locked with zero stars.
            if(bestResult != null)
            {
                practiceTileData.isLocked = false;
                practiceTileData.isCompleted = bestResult.complete;
                practiceTileData.stars = bestResult.stars;
            }
            else
            {
                practiceTileData.isLocked = true;
                practiceTileData.isCompleted = false;
                practiceTileData.stars = 0;
            }
            // A tile right after a completed tile is unlocked whatever its record says, and only
            // these tiles are counted. With 5 matches where the first two are completed, the count
            // ends at 3: tutorial 0, then matches one to three. That is the tile index of the
            // newest unlocked match.
            if(isNextToCompleted)
            {
                practiceTileData.isLocked = false;
                unlocked++;
            }
            if((GameModes.isBoss(practiceTileData.match.id)) && (!(RuntimeServices.EqualityOperator(trainingComplete, null))))
            {
                if(!(RuntimeServices.EqualityOperator(trainingComplete.playerScore, null)) && !(RuntimeServices.EqualityOperator(trainingComplete.opponentScore, null)))
                    {
                    practiceTileData.playerScore = trainingComplete.playerScore;
                    practiceTileData.opponentScore = trainingComplete.opponentScore;
                }
            }
            // Unlocking the following tile depends only on this tile's completion.
            isNextToCompleted = practiceTileData.isCompleted;
            playersLocked.Add (practiceTileData);
        }
        menu.setData(((TileData[])((object)playersLocked.ToArray())));
        // The count can be at most Count - 1. When it reaches that, for example 3 with 4 tiles,
        // the menu jumps to the saved position. Otherwise, for example 3 with 6 tiles, it jumps to
        // tile 2 and animates to tile 3.
        if(unlocked >= playersLocked.Count - 1)
        {
            menu.scrollToIndexInstantly((int)app.storeManager.settingsStore.retrieve("PracticeMenuPosition"));
        }
        else if(unlocked >= 0 && unlocked < playersLocked.Count)
        {
            menu.scrollToIndexInstantly(unlocked - 1);
            menu.autoScrollToIndex(unlocked);
        }

        // The popup appears only for a nonzero token count outside the third boss match, and the
        // count is reset so it is shown once.
        if ((double)app.getEarnedToken() != 0 && !app.isThirdBossMatch())
        {
            TokenEarned.create(app.getEarnedToken (), app.storeManager.accountStore.playerAccount.toPlayerConfig (), app.isThirdBossMatch ());
            app.resetEarnedTokens ();
        }
    }

    private void matchSelected(MatchConfig match)
    {
        stop();
        // The null match belongs to the tutorial tile; its saved position is 0, which is the
        // tutorial tile's index.
        if(RuntimeServices.EqualityOperator(match, null))
        {
            app.storeManager.settingsStore.store("PracticeMenuPosition", (double)0);
			app.pushView("TutorialView");

        }
        else
        {
            // One FinishTraining instance is shared by the score handler and
            // match.finishComponent.
            FinishBase finish = null;
            match.celebrationLevel = 1;
			finish = new FinishTraining();
            if (GameModes.isBoss(match.id))
            {
                match.finishSystem = typeof(FinishBossTrainingSystem);
                match.postMatchScoreHandler = new PostBossPracticeScoreHandler(app.storeManager, ((FinishTraining)((object)finish)));
                // Boss matches are passed to app.startMatch here and still reach the introduction
                // push below.
                app.startMatch(match);
                
            }
            else
            {
                match.finishSystem = typeof(FinishTrainingSystem);
                match.postMatchScoreHandler = new PostPracticeScoreHandler(app.storeManager, ((FinishTraining)((object)finish)));
            }
            match.finishComponent = finish;
            match.pracometer = true;
            // This gameLevel is the value setMenuData scrolls to when every tile has been reached.
            app.storeManager.settingsStore.store("PracticeMenuPosition", (double)match.gameLevel);
            app.pushView("PracticeIntroduction", match);
        }
    }

    private void showChangeAppearanceView()
    {
        // The appearance view receives a Hash with "Game Mode" set to "training" and "gaMode" set
        // to "TrainingMenu".
        app.pushView("ChangeAppearanceScene", new Hash {
        {
            "Game Mode",
            "training"
        },
        {
            "gaMode",
            "TrainingMenu"
        }});
    }
}
