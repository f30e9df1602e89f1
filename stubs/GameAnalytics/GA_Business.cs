// Stand-in for the GameAnalytics SDK's GA_Business: business events go to the console only.
public class GA_Business
{
	public void NewEvent(string eventName, string currency, int amount)
	{
		System.Console.WriteLine("GameAnalytics business: " + eventName + " " + amount + " " + currency);
	}
}
