/// <summary>
/// Names the app's database and JSON files as constants. Of these, only settingsDb is read here,
/// while the other stores build their paths from literal names such as data.db.
/// </summary>
public class StoreConfig {
	public const string creditsDb = "credits.db";
	public const string playersDb = "players.db";
	public const string stringsDb = "strings.db";
	public const string configDb = "config.db";
	public const string mensToursDb = "mensTour.json";
	public const string womensToursDb = "womensTour.json";
	public const string settingsDb = "settings.db";
	public const string statsDb = "stats.db";
	public const string progressDb = "progress.db";
	public const string dailyDb = "daily.db";
	public const string purchaseDb = "data.db";
	public const string accountDb = "account.db";
	public const string rankingDb = "ranking.db";
    public const string playerEventsDb = "events.db";
    public const string syncDb = "sync.db";
}
