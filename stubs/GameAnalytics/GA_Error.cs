// Stand-in for the GameAnalytics SDK's GA_Error: error events go to the console only.
public class GA_Error
{
	public enum SeverityType
	{
		critical,
		error
	}

	public void NewEvent(SeverityType severity, string message)
	{
		System.Console.WriteLine("GameAnalytics error (" + severity + "): " + message);
	}
}
