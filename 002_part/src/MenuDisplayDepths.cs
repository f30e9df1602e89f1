/// <summary>
/// Depth values for menu overlays; the conflict pair lies below the other two, with its indicator 1
/// above its popup, while the message popup and its indicator are 10 apart.
/// </summary>
public static class MenuDisplayDepths
{
	public static readonly float messagePopup = -300;
	public static readonly float activityIndicator = -310;
	public static readonly float autoLoginConflictPopup = -400;
	public static readonly float autoLoginConflictActivityIndicator = -399;
}
