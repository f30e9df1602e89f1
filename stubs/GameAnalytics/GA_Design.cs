// Stand-in for the GameAnalytics SDK's GA_Design: design events go to the console only.
public class GA_Design
{
	public void NewEvent(string eventName)
	{
		System.Console.WriteLine("GameAnalytics design: " + eventName);
	}

	public void NewEvent(string eventName, float? eventValue)
	{
		System.Console.WriteLine("GameAnalytics design: " + eventName + (eventValue.HasValue ? " = " + eventValue.Value : ""));
	}
}
