/*
 * Shows test buttons that send sample analytics events and one sample error through FlurryManager.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FlurryTest : MonoBehaviour
{
	public FlurryTest()
	{
	}

	public virtual void OnGUI()
	{
		// Each button spans the full width and is a tenth of the screen tall. The buttons sit at
		// 1/10, 3/10, 5/10 and 7/10 of the height, leaving gaps between them.
		if(GUI.Button(new Rect(0, Screen.height/10, Screen.width, Screen.height/10), "Event 1"))
		{
			Debug.Log("event 1");
			FlurryManager.logEvent("Event 1");
		}
		if(GUI.Button(new Rect(0, Screen.height*3/10, Screen.width, Screen.height/10), "Event 2 - A"))
		{
			Debug.Log("event 2 - A");
			string name = "Event 2";
			Hashtable parameters = new Hashtable{
				{"type", "A"},
				{"level", "3"}
			};
			FlurryManager.logEvent(name, parameters);
		}
		if(GUI.Button(new Rect(0, Screen.height*5/10, Screen.width, Screen.height/10), "Event 2 - B"))
		{
			Debug.Log("event 2 - B");
			string name = "Event 2";
			// Uses the same event name as the button above, but with different type and level
			// values.
			Hashtable parameters = new Hashtable{
				{"type", "B"},
				{"level", "1"}
			};
			FlurryManager.logEvent(name, parameters);
		}
		if(GUI.Button(new Rect(0, Screen.height*7/10, Screen.width, Screen.height/10), "Error"))
		{
			Debug.Log("sample error");
			FlurryManager.onError("error", "sample error", "Sample Exception");
		}
    }

    public virtual void Main()
	{
	}
}
