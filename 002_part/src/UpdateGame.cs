using System;
using UnityEngine;
[Serializable]
public class UpdateGame : ViewContainer
{
	public tk2dUIItem updateButton;

	public UpdateGame()
	{
	}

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

	public override void dispose()
	{
		base.dispose();
	}

	public override void handleBackButton()
	{
		app.popView();
	}

	/// <summary>
	/// Not wired to updateButton in the code shown.
	/// </summary>
	private void onUpdateButton()
	{
		app.openAppStore();
	}
}
