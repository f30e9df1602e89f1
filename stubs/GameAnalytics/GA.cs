// Stand-in for the GameAnalytics SDK's GA entry point: GA.API.Design/Business/Error.NewEvent write one console line and send nothing.
public class GA
{
	static readonly GA_API api = new GA_API();

	public static GA_API API
	{
		get { return api; }
	}
}

// Stand-in for the GameAnalytics SDK's GA_API: the event groups.
public class GA_API
{
	readonly GA_Design design = new GA_Design();
	readonly GA_Business business = new GA_Business();
	readonly GA_Error error = new GA_Error();

	public GA_Design Design
	{
		get { return design; }
	}

	public GA_Business Business
	{
		get { return business; }
	}

	public GA_Error Error
	{
		get { return error; }
	}
}
