/*
 * Handles the end of a boss training match. It rates the result in stars, keeps the best result
 * per match, grants tokens on the first completion, and logs analytics and achievements. The
 * caller's finish object receives the won flag. A forfeit returns early, which skips storage,
 * tokens, win/lose counts, achievements and the promotion check.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections.Generic;
using UnityScript.Lang;
using Hash = Boo.Lang.Hash;

#pragma warning disable 1591

[Serializable]
public class PostBossPracticeScoreHandler : PostMatchScoreHandlerBase
{
    private FinishTraining finish;

    public PostBossPracticeScoreHandler(StoreManager storeManager, FinishTraining finish) : base(storeManager)
    {
        this.finish = finish;
    }

    public override void storeScore(MatchConfig match, ScoreConfig playerScore, ScoreConfig opponentScore, Score playerMatchScore, Score opponentMatchScore, TimeSpan playDuration)
    {
        PostBossPracticeScoreHandler scoreHandlerBossPractice = this;
        // A forfeit always counts as a loss, and it is logged with its duration in minutes before
        // returning.
        if (finish.forfeit)
        {
            finish.won = false;
            string eventName = string.Format("Training_Level_{0}_End", GameModes.getFlurryLevelFor(match.id));
            Hash hash = new Hash();
            hash.Add("Result", "forfeited");
            hash.Add("Level duration", playDuration.TotalMinutes);
            FlurryManager.logEvent(eventName, hash);
            GAManager.logTrainingProgress(match.id, "forfeit");
            return;
        }
        BestResultPractice bestResultPractice1 = storeManager.progressStore.retrievePractice(match.id);
        // flag is true when no best result has been stored yet for this match.
        bool flag = RuntimeServices.EqualityOperator(bestResultPractice1, null);
        int stars = 0;
        // Fewer sets than the opponent gives 0 stars. Otherwise, an opponent with no games gives
        // 3, an opponent with no sets gives 2, and anything else gives 1. For example, winning 2
        // sets to 1 gives 1 star, and 2 sets to 0 with the opponent winning 4 games gives 2.
        if (playerMatchScore.sets < opponentMatchScore.sets)
            stars = 0;
        else if (opponentMatchScore.totalGames == 0)
            stars = 3;
        else if (opponentMatchScore.sets == 0)
            stars = 2;
        else
            stars = 1;
        List<int> list = new List<int>();
        List<int> list1 = new List<int>();
        this.scoreToArray(playerScore, opponentScore, list, list1);
        BestResultPractice bestResultPractice = null;
        // The stored best result is replaced only when none exists or the new star count is
        // higher. Equal stars keep the old record.
        if (bestResultPractice1 == null || bestResultPractice1.stars < stars)
        {
            bestResultPractice = new BestResultPractice();
            bestResultPractice.matchId = match.id;
            bestResultPractice.complete = stars > 0;
            bestResultPractice.stars = stars;
            bestResultPractice.playerScore = list;
            bestResultPractice.opponentScore = list1;
            storeManager.progressStore.storePractice(bestResultPractice);
        }
        finish.won = stars > 0;
        // Tokens are granted on a win only when no record existed or the record was not yet
        // complete, so replaying a completed match earns none.
        if (finish.won && (flag || !RuntimeServices.EqualityOperator(bestResultPractice1, null) && !bestResultPractice1.complete))
        {
            scoreHandlerBossPractice.updateTokens(match);
            App app = App.Instance();
            int tokens = (int)scoreHandlerBossPractice.numberOfTokensAwarded(match);
            bool premierClub = match.id == "club5" || match.id == "club6";
            app.addEarnedToken(tokens, premierClub);
        }
        string str = "failed";
        // On a first-time win, bestResultPractice is never null here: an empty record always leads
        // to a new result being built and stored above.
        if (flag && finish.won)
        {
            storeManager.trainingService.submitResult(match, bestResultPractice, playerScore, opponentScore);
            str = "completed first time";
        }
        else if (finish.won)
        {
            str = "completed";
        }
        if (finish.won)
            GAManager.logTrainingProgress(match.id, "end");
        else
            GAManager.logTrainingProgress(match.id, "fail");
        string str1 = string.Format("Training_Level_{0}_End", GameModes.getFlurryLevelFor(match.id));
        Hash hash1 = new Hash();
        hash1.Add("Result", str);
        hash1.Add("Level duration", playDuration.TotalMinutes);
        FlurryManager.logEvent(str1, hash1);
        updateWinAndLoseCount(finish);
        checkAchievements(match, playerScore, opponentScore);
        checkForPromotionAd();
    }

    /// <summary>
    /// Global achievements are checked on every call. A boss achievement is granted only for a won
    /// match that is not a replay, and the first matching tier in the order novice, intermediate,
    /// advanced, final is used.
    /// </summary>
    protected virtual void checkAchievements(MatchConfig match, ScoreConfig playerScore, ScoreConfig opponentScore)
    {
        checkGlobalAchievements(match, playerScore, opponentScore);
        if (!match.isReplay)
        {
            if (finish.won)
                if (GameModes.isNovice(match.id))
                    storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.novBoss");
                else if (GameModes.isIntermediate(match.id))
                    storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.intBoss");
                else if (GameModes.isAdvance(match.id))
                    storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.advBoss");
                else if (GameModes.isFinalBoss(match.id))
                    storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.supBoss");
        }
    }

    private void updateTokens(MatchConfig match)
    {
        PostBossPracticeScoreHandler scoreHandlerBossPractice = this;
        double num = scoreHandlerBossPractice.numberOfTokensAwarded(match);
        // A match worth no tokens skips updateToken.
        if ((double)num <= 0)
            return;
        updateToken(scoreHandlerBossPractice.numberOfTokensAwarded(match));
    }

    /// <summary>
    /// For example, club5 or club6 gives 6 tokens, club7 or club8 gives 4, and any other id gives
    /// 0.
    /// </summary>
    private double numberOfTokensAwarded(MatchConfig match)
    {
        double num = 0;
        if (match.id == "club5" || match.id == "club6")
            num = 6;
        else if (match.id == "club7" || match.id == "club8")
            num = 4;
        return num;
    }
}
