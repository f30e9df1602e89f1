/*
 * Simulates a tour match without playing it. The seeds set the winner through a weighted random
 * draw, a second uniform draw picks a scoreline from fixed tables, and fillMatchScore writes the
 * games for each set into both players' score objects. The winner takes every set, so a best of 3
 * records two sets and a best of 5 records three.
 */
using System;
public static class TourAI
{
    /// <summary>
    /// numberOfSets must be 1, 3 or 5; any other value leaves the match score untouched.
    /// </summary>
    public static void resolveMatch(SlamMatchResult match, int numberOfSets)
    { 
        // Negative when player 1 has the lower seed number.
        int seedDiff = match.player1.seed - match.player2.seed;

        // Threshold for player 1 winning, which rises by 0.03 for each seed player 1 is ahead;
        // seeds 2 and 6 give 0.5 + 0.12 = 0.62.
        double rivalMod = (0.5f - (seedDiff * 0.03f));

        // Player 1 wins when the WeightedRandom draw falls below that threshold, so a larger
        // threshold favours player 1.
        bool pp1Wins = WeightedRandom.Get(5) < rivalMod;

        // Floor for the scoreline draw, shifted by 0.01 per seed. With seeds 2 and 6 it starts at
        // -0.04, which becomes 0.11 if player 1 wins, or 0.19 if player 2 wins, after the sign
        // flip and the 0.15 offset.
        double winnersPercentage = seedDiff * 0.01f;

        if (!pp1Wins)
            winnersPercentage *= -1;

        winnersPercentage += 0.15f;

        // This is System.Random, since UnityEngine is not imported here.
        Random r = new Random();

        // Uniform in [floor, 1), and higher values select the closer scorelines below. With equal
        // seeds the floor is 0.15, so the bands at or below 0.15 (6-1 and 6-0) can be reached only
        // when a seed gap lowers the floor.
        double rDouble = winnersPercentage + (r.NextDouble() * (1 - winnersPercentage));

        // score1 and score2 are the games of players 1 and 2 in the first set, score3 and score4
        // the second set, and score5 and score6 the third.
        int score1 = 0;
        int score2 = 0;
        int score3 = 0;
        int score4 = 0;
        int score5 = 0;
        int score6 = 0;

        // Bands are checked from the top down; for example, rDouble 0.7 in a single set gives the
        // winner 6-4.
        if (numberOfSets == 1)
        {
            if (pp1Wins)
            {
                if (rDouble > .9f) { score1 = 7; score2 = 5; }
                else if (rDouble > .6f) { score1 = 6; score2 = 4; }
                else if (rDouble > .3f) { score1 = 6; score2 = 3; }
                else if (rDouble > .15f) { score1 = 6; score2 = 2; }
                else if (rDouble > .05f) { score1 = 6; score2 = 1; }
                else { score1 = 6; score2 = 0; }
            }
            else
            {
                if (rDouble > .9f) { score2 = 7; score1 = 5; }
                else if (rDouble > .6f) { score2 = 6; score1 = 4; }
                else if (rDouble > .3f) { score2 = 6; score1 = 3; }
                else if (rDouble > .15f) { score2 = 6; score1 = 2; }
                else if (rDouble > .05f) { score2 = 6; score1 = 1; }
                else { score2 = 6; score1 = 0; }
            }
        }
        else if (numberOfSets == 3)
        {
            // Both recorded sets go to the winner; the band sets the loser's games in each.
            if (pp1Wins)
            {
                if (rDouble > .9f) { score1 = 7; score2 = 5; score3 = 6; score4 = 2; }
                else if (rDouble > .8f) { score1 = 6; score2 = 4; score3 = 7; score4 = 5; }
                else if (rDouble > .6f) { score1 = 6; score2 = 3; score3 = 7; score4 = 5; }
                else if (rDouble > .5f) { score1 = 6; score2 = 3; score3 = 6; score4 = 4; }
                else if (rDouble > .15f) { score1 = 6; score2 = 2; score3 = 6; score4 = 1; }
                else if (rDouble > .05f) { score1 = 6; score2 = 1; score3 = 6; score4 = 0; }
                else { score1 = 6; score2 = 0; score3 = 6; score4 = 0; }
            }
            else
            {
                if (rDouble > .9f) { score2 = 7; score1 = 5;score4 = 6; score3 = 4; }
                else if (rDouble > .8f) { score2 = 7; score1 = 5;score4 = 6; score3 = 3; }
                else if (rDouble > .6f) { score2 = 6; score1 = 3;score4 = 6; score3 = 4; }
                else if (rDouble > .5f) { score2 = 6; score1 = 3;score4 = 6; score3 = 4; }
                else if (rDouble > .3f) { score2 = 6; score1 = 3;score4 = 6; score3 = 1; }
                else if (rDouble > .15f) { score2 = 6; score1 = 2;score4 = 6; score3 = 1; }
                else if (rDouble > .05f) { score2 = 6; score1 = 1;score4 = 6; score3 = 0; }
                else { score2 = 6; score1 = 0;score4 = 6; score3 = 0; }
            }
        }
        else if (numberOfSets == 5)
        {
            // Three recorded sets, all won by the winner.
            if (pp1Wins)
            {
                if (rDouble > .9f) { score1 = 7; score2 = 5; score3 = 6; score4 = 4; score5 = 6; score6 = 3; }
                else if (rDouble > .6f) { score1 = 6; score2 = 4; score3 = 6; score4 = 3; score5 = 6; score6 = 4; }
                else if (rDouble > .4f) { score1 = 6; score2 = 2; score3 = 6; score4 = 1; score5 = 6; score6 = 3; }
                else if (rDouble > .2f) { score1 = 6; score2 = 1; score3 = 6; score4 = 2; score5 = 6; score6 = 0; }
                else if (rDouble > .05f) { score1 = 6; score2 = 1; score3 = 6; score4 = 0; score5 = 6; score6 = 1; }
                else { score1 = 6; score2 = 0; score3 = 6; score4 = 1; score5 = 6; score6 = 0; }
            }
            else
            {
                if (rDouble > .9f) { score2 = 6; score1 = 4; score4 = 6; score3 = 3; score6 = 7; score5 = 5; }
                else if (rDouble > .8f) { score2 = 7; score1 = 5; score4 = 6; score3 = 4; score6 = 6; score5 = 4; }
                else if (rDouble > .7f) { score2 = 6; score1 = 3; score4 = 6; score3 = 2; score6 = 6; score5 = 4; }
                else if (rDouble > .4f) { score2 = 6; score1 = 2; score4 = 6; score3 = 3; score6 = 6; score5 = 3; }
                else if (rDouble > .2f) { score2 = 6; score1 = 1; score4 = 6; score3 = 2; score6 = 6; score5 = 1; }
                else if (rDouble > .05f) { score2 = 6; score1 = 1; score4 = 6; score3 = 0; score6 = 6; score5 = 1; }
                else { score2 = 6; score1 = 0; score4 = 6; score3 = 0; score6 = 6; score5 = 1; }
            }
        }

        fillMatchScore(match, score1, score2, score3, score4, score5, score6, numberOfSets);
    }

    /// <summary>
    /// Packs the flat scores into one array of set games per player: score11 and score22 hold the
    /// second set, and score111 and score222 the third. Sets beyond the count are dropped, so a
    /// best of 3 gives player 1 { score1, score11 }.
    /// </summary>
    static private void fillMatchScore(SlamMatchResult match, int score1, int score2, int score11, int score22, int score111, int score222, int numberOfSets)
    {
        if (numberOfSets == 1)
        {
            match.score1.setScore(new int[] { score1 });
            match.score2.setScore(new int[] { score2 });
        }
        else if (numberOfSets == 3)
        {
            match.score1.setScore(new int[] { score1, score11 });
            match.score2.setScore(new int[] { score2, score22 });
        }
        else if (numberOfSets == 5)
        {
            match.score1.setScore(new int[] { score1, score11, score111 });
            match.score2.setScore(new int[] { score2, score22, score222 });
        }
    }
}
