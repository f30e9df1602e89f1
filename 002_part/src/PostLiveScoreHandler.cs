/*
 * Handles the end of a live event match. It builds a new LiveEventResult from the final scores and
 * carries the status and ranking fields over from the stored previous result. It then sets the
 * finish object's won flag, logs analytics, and grants event tokens on a win. Finally it submits
 * the result when it is the first one or an improvement. The previous result is read into a field
 * at the start of storeScore.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections.Generic;
using Hash = Boo.Lang.Hash;

#pragma warning disable 1591

[Serializable]
public class PostLiveScoreHandler : PostMatchScoreHandlerBase
{
    private FinishLive finish;

    private LiveEventResult previousLiveEventResult;

    public PostLiveScoreHandler(StoreManager storeManager, FinishLive finish) : base(storeManager)
    {
        this.finish = finish;
    }

    public override void storeScore(MatchConfig match, ScoreConfig playerScore, ScoreConfig opponentScore, Score playerMatchScore, Score opponentMatchScore, TimeSpan playDuration)
    {
        previousLiveEventResult = storeManager.progressStore.retrieveLiveEventResult(match.id);
        List<int> list = new List<int>();
        List<int> list1 = new List<int>();
        this.scoreToArray(playerScore, opponentScore, list, list1);
        LiveEventResult liveEventResult = new LiveEventResult();
        liveEventResult.matchId = match.id;
        liveEventResult.playerScore = new LiveEventScore(list, playerMatchScore.sets, playerMatchScore.totalGames, playerMatchScore.totalPoints);
        liveEventResult.opponentScore = new LiveEventScore(list1, opponentMatchScore.sets, opponentMatchScore.totalGames, opponentMatchScore.totalPoints);
        // Without a previous result the defaults are: state "inprogress", not seen, an empty
        // trophy URL, an empty message, and zero for position, totalPlayers and total.
        liveEventResult.state = previousLiveEventResult != null ? previousLiveEventResult.state : "inprogress";
        liveEventResult.isForfeited = finish.forfeit;
        liveEventResult.seen = previousLiveEventResult != null && previousLiveEventResult.seen;
        liveEventResult.trophy = previousLiveEventResult != null ? previousLiveEventResult.trophy : new TrophyURL(string.Empty);
        liveEventResult.message = previousLiveEventResult != null ? previousLiveEventResult.message : string.Empty;
        liveEventResult.position = previousLiveEventResult != null ? previousLiveEventResult.position : 0;
        liveEventResult.totalPlayers = previousLiveEventResult != null ? previousLiveEventResult.totalPlayers : 0;
        liveEventResult.total = previousLiveEventResult != null ? previousLiveEventResult.total : 0;
        FinishLive finishLive = finish;
        // A forfeit is never a win, whatever hasWon reports for the scores.
        bool flag = !finish.forfeit;
        if (flag)
            flag = liveEventResult.hasWon;
        finishLive.won = flag;
        // liveEvent is read once here because both analytics branches below use its event id.
        LiveEvent liveEvent = storeManager.liveStore.retrieveLiveEvent(match.id);
        if (finish.forfeit)
        {
            string eventName = "Live_forfeited";
            Hash hash = new Hash();
            hash.Add("Event", liveEvent.getFlurryEventId());
            FlurryManager.logEvent(eventName, hash);
            GAManager.logLiveProgress(match.id, match.gameType, "forfeit");
        }
        else
        {
            string eventName1 = !finish.won ? "Live_failed" : "Live_completed";
            Hash hash1 = new Hash();
            hash1.Add("Event", liveEvent.getFlurryEventId());
            FlurryManager.logEvent(eventName1, hash1);
            GAManager.logLiveProgress(match.id, match.gameType, !finish.won ? "fail" : "end");
        }
        bool flag1 = false;
        // Improvement compares sets, then games, then points, and the first difference decides.
        // For example, previous 1 set 4 games against new 1 set 5 games is better. Previous 1 set
        // 5 games 30 points against new 1 set 5 games 15 points is not. A forfeited result never
        // counts as better.
        if (previousLiveEventResult != null && !liveEventResult.isForfeited)
            if (previousLiveEventResult.playerScore.sets < liveEventResult.playerScore.sets)
                flag1 = true;
            else if (previousLiveEventResult.playerScore.sets == liveEventResult.playerScore.sets)
                if (previousLiveEventResult.playerScore.games < liveEventResult.playerScore.games)
                    flag1 = true;
                else if (previousLiveEventResult.playerScore.games == liveEventResult.playerScore.games && previousLiveEventResult.playerScore.points < liveEventResult.playerScore.points)
                    flag1 = true;
        // Tokens go both to the handler's updateToken and to the app's earned total, and never as
        // premier-club tokens.
        if (!liveEventResult.isForfeited && liveEventResult.hasWon && liveEvent.numberOfTokens > 0)
        {
            updateToken((double)liveEvent.numberOfTokens);
            App.Instance().addEarnedToken(liveEvent.numberOfTokens, false);
        }
        // The first result for an event is always submitted, even a forfeit. Later results are
        // submitted only when they improve on the previous one.
        if (previousLiveEventResult == null || flag1)
            storeManager.liveService.submitResult(liveEventResult, match.isDaily, match.isToken);
        // Forfeits are not counted as played challenges.
        if (!liveEventResult.isForfeited)
            storeManager.settingsStore.store("challengePlayedCount", storeManager.settingsStore.retrieve("challengePlayedCount") + 1);
        updateWinAndLoseCount(finish);
        checkForPromotionAd();
    }

    protected virtual void checkAchievements(MatchConfig match, ScoreConfig playerScore, ScoreConfig opponentScore, Score playerMatchScore, Score opponentMatchScore)
    {
    }
}
