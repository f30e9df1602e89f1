/*
 * Counts seconds from countFrom toward countTo, either up or down. It shows the value on a
 * tk2dTextMesh as days, hours, minutes and seconds, and fires onCountComplete at the end. Update
 * adds Time.deltaTime to currentTime while not paused and redraws the text every updateStringAfter
 * seconds. The countComplete handler, attached in OnEnable, sets countFrom equal to countTo and
 * pauses, so the end is not dispatched again. OnApplicationPause adds the seconds that pass while
 * the app is suspended, because Update does not run then.
 */
using UnityEngine;
using System;

[Serializable]
public class Counter : MonoBehaviour 
{
	public Signal0 onCountComplete = new Signal0();
	
	public tk2dTextMesh display;
	public long countFrom;
	public long countTo;
	public float updateStringAfter;
	float currentTime;
	float timeElapsedSinceStringUpdate;
	
	bool paused = true;
	string displayString;
	uint timeStampBeforePause;
	/// <summary>
	/// The endpoint is pushed one second past endTime in the counting direction.
	/// </summary>
	readonly uint errorThreshold = 1;
	
	public virtual string counterString
	{
		get
		{
			return displayString;
		}
	}
	
	/// <summary>
	/// AddComponent runs OnEnable, which resumes, before reset runs. reset then pauses, so the
	/// returned counter stays paused until resume is called. The default endTime of 0 counts down
	/// to zero.
	/// </summary>
	public static Counter create(uint startTime, uint endTime = 0, float timeStep = 1)
	{
		Counter display = new GameObject("Counter").AddComponent<Counter>();
		display.reset(startTime,endTime,timeStep);
		return display;
	}
	
	public virtual void OnEnable()
	{
		onCountComplete.add(countComplete);
		updateString();
		resume();
	}
	
	public virtual void OnDisable()
	{
		pause();	
	}
	
	public virtual void Update()
	{
		if(!paused)
		{
			timeElapsedSinceStringUpdate += Time.deltaTime; 
			currentTime += Time.deltaTime;
			if(	 timeElapsedSinceStringUpdate > updateStringAfter )
			{
				updateString();
				timeElapsedSinceStringUpdate = 0;  	
			}
			
			// After completion countFrom equals countTo, so neither branch matches and nothing is
			// dispatched again.
			if(countFrom < countTo){
				if((countFrom + currentTime) >= countTo)
				{
					onCountComplete.dispatch();
				}
			}else if (countFrom > countTo){
				if((countFrom - currentTime) <= countTo)
				{
					onCountComplete.dispatch();
				}
			}
		}
	}
	
	void countComplete()
	{
		countFrom = countTo;
		pause();
	}
	
	void updateString()
	{
		TimeSpan t = new TimeSpan();
		// The elapsed time is truncated to whole seconds for display.
		uint sec = ( uint ) currentTime;
		
		// When counting down, the value is clamped at 0 so the uint cast never receives a negative
		// number.
		if(countFrom < countTo)
			t = timestamp.unixTimeDiff( ( uint )(countFrom + sec) , 0 );
		else
			t = timestamp.unixTimeDiff( (uint)Math.Max(0L, countFrom - sec ) , 0 );
		
		// Each of hours, minutes and seconds is padded to two digits. "Day" is used only when Days
		// is exactly 1.
		displayString = string.Format("{0} {1} {2:D2}h {3:D2}m {4:D2}s",t.Days, t.Days!=1?"Days":"Day",t.Hours, t.Minutes, t.Seconds) ;
		if(display == null)
			display = gameObject.AddComponent< tk2dTextMesh >();
		display.text = displayString;
	}

    public virtual void pause()
    {
		paused = true;
    }
	
	public virtual void resume()
	{
		paused = false;
		updateString();
	}
	
	public virtual void reset(uint startTime, uint endTime = 0, float timeStep = 1)
	{
		countFrom = startTime;
		countTo = endTime;		
		// Example: reset(10, 0) counts down, so countTo becomes -1 and completion needs 10 - t <=
		// -1, which is about 11 seconds. reset(0, 60) gives countTo 61. Equal arguments count up.
		countTo += countFrom <= countTo ? errorThreshold : -errorThreshold;
		updateStringAfter = timeStep;
		pause();
		currentTime = 0;
		timeElapsedSinceStringUpdate = 0 ;
		updateString();
	}
	
	public virtual void OnApplicationPause(bool appPaused)
	{
		if(!paused)
		{
			if(appPaused)
			{
				// The timestamps are taken only while the counter is running, so a paused counter
				// gains no time across an app suspension.
				timeStampBeforePause = timestamp.now();
			}else
			{
				uint timeStampAfterPause = timestamp.now();
				// The gap between timestamp.now() before and after the suspension is added to
				// currentTime.
				uint timeElapsedDuringPause = timeStampAfterPause - timeStampBeforePause;
				currentTime += (int)timeElapsedDuringPause;
				updateString();
				resume();
			}	
		}
	}
	

	public virtual void OnDestroy()
	{
		onCountComplete.removeAll();
	}
}
