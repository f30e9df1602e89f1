/*
 * Defines practice score displays behind one base class whose methods do nothing. PracticeHudScore
 * lights a row of ball sprites as points come in, filling each ball over several increments when
 * the ratio is above one. PracticeHudTimingScore shows best, rally and ball counts as two-digit
 * numbers. Both are built by static create methods that instantiate a prefab and set its fields.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class PracticeHud : MonoBehaviour
{
	public virtual void incrementScore()	{	}
	public virtual void resetScore()		{	}
    public virtual void reset(int maxAttempts) {}
}

[Serializable]
public class PracticeHudScore : PracticeHud
{
	public tk2dTextMesh remainingAttempts;

	[NonSerialized]
	private static float offBallAlpha = 0.2f;

	[NonSerialized]
	private static float onBallAlpha = 1f;

	private int maxScore;
	private int currentScore;

	private float maxScoreToBallsRatio = 1f;
	private int updateBallsAfter;

	public tk2dTextMesh title;
	public tk2dSprite[] ballSprites;
	private int maxBalls;
	
	public tk2dTextMesh ballCounterTitle;

	public PracticeHudScore()
	{
		updateBallsAfter = (int)maxScoreToBallsRatio;
	}

	public static PracticeHudScore create(int maxScore, String title, int maxScoreToBallsRatio, String ballCounterTitle, int maxAttempts)
	{

		PracticeHudScore hudScore = null;
		// Example: maxScore 3 loads PracticeHudScore3, and maxScore 8 with ratio 1 loads
		// PracticeHudScore8. maxScore 8 with ratio 2, or maxScore 12, loads PracticeHudScore5.
		if(maxScore > 5 && ((maxScore != 8 && maxScore != 10) || maxScoreToBallsRatio != 1))
        {
			hudScore = (PracticeHudScore)STUtils.createObject("Components/PracticeHudScore5",typeof(PracticeHudScore));
        }
        else 
        {
            hudScore = (PracticeHudScore)STUtils.createObject("Components/PracticeHudScore"+ maxScore, typeof(PracticeHudScore));
        }


		hudScore.maxScore = maxScore;
		hudScore.currentScore = 0;
		hudScore.maxScoreToBallsRatio = (float)maxScoreToBallsRatio;
		hudScore.updateBallsAfter = maxScoreToBallsRatio;
		hudScore.title.text = title;
		hudScore.ballCounterTitle.text = ballCounterTitle;
		hudScore.remainingAttempts.text = maxAttempts.ToString();

		return hudScore;
    }

	public override void reset(int maxAttempts)
	{
		resetScore();
		remainingAttempts.text = maxAttempts.ToString();
	}

	/// <summary>
	/// Unity calls Start after create has returned, so this reset uses the ratio that create
	/// configured.
	/// </summary>
	public virtual void Start()
	{
		resetScore();
	}
	
	public override void incrementScore()
	{       
		updateBallsAfter--;

		if(currentScore < maxScore)
		{
			// Alpha is the filled share of the current ball. With ratio 2, the first call leaves
			// updateBallsAfter at 1 and sets alpha 0.5. The second call leaves it at 0 and sets
			// alpha 1, and then currentScore moves on to the next ball.
			ballSprites[currentScore].color = new Color(ballSprites[currentScore].color.r, ballSprites[currentScore].color.g, ballSprites[currentScore].color.b, onBallAlpha * ( (maxScoreToBallsRatio - updateBallsAfter) / (maxScoreToBallsRatio) ) );
		}

		if(updateBallsAfter <= 0)
		{
			updateBallsAfter = (int)maxScoreToBallsRatio;
			currentScore++;
		}
	}

	public override void resetScore()
	{
		updateBallsAfter = (int)maxScoreToBallsRatio;
		currentScore = 0;
		
		for(int i = 0, m = ballSprites.Length; i < m; i++)
		{
			ballSprites[i].color = new Color(ballSprites[i].color.r, ballSprites[i].color.g, ballSprites[i].color.b, offBallAlpha);
		}
	}
	
}

[Serializable]
public class PracticeHudTimingScore : PracticeHud
{
	public tk2dTextMesh bestCounter;
	public tk2dTextMesh rallyCounter;
	public tk2dTextMesh ballsCounter;

	private int bestValue;
	private int rallyValue;
	private int ballsValue;

	public PracticeHudTimingScore()
	{
	}

	public static PracticeHudTimingScore create(int best, int rally, int balls)
	{
		PracticeHudTimingScore timingScore = (PracticeHudTimingScore)STUtils.createObject("Components/PracticeHudTimingScore",typeof(PracticeHudTimingScore));
		timingScore.bestValue = best;
		timingScore.rallyValue = rally;
		timingScore.ballsValue = balls;

		// D2 pads to at least two digits, so 5 shows as 05 and 123 stays 123.
		timingScore.bestCounter.text = best.ToString("D2");
		timingScore.rallyCounter.text = rally.ToString("D2");
		timingScore.ballsCounter.text = balls.ToString("D2");

		return timingScore;
	}
	
	public override void incrementScore()
	{       
		rallyValue++;
		rallyCounter.text = rallyValue.ToString("D2");
	}

	public override void reset(int maxAttempts)
	{
		resetScore();
		ballsCounter.text = maxAttempts.ToString("D2");
	}

	public override void resetScore()
	{
		// Best keeps the highest rally seen at any reset: with best 3 and rally 7, the counters
		// afterwards show 07 and 00.
		if(bestValue < rallyValue)
			bestValue = rallyValue;

		rallyValue = 0;
		bestCounter.text = bestValue.ToString("D2");
		rallyCounter.text = rallyValue.ToString("D2");
	}
}
