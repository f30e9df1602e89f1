/*
 * A thin view whose lifecycle overrides only call the base class; its back button pops this view
 * off the app's view stack.
 */
using System;

[Serializable]
public class TrophiesMenuController : ViewContainer
{
	private Server stickTennisScript;
	
	public override void prepare()
	{
		base.prepare();
	}

	public override void start()
	{
		base.start();
	}

	public override void stop()
	{
		base.stop();
	}
	
	public virtual void fetchFriendList()
	{
		
	}
	
	public override void dispose()
	{
		base.dispose();
	}
	
	public override void handleBackButton()
	{
		app.popView();
	}
}
