/*
 * A lifecycle skeleton for a ViewContainer: every override only calls the base class, and the back
 * button does nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class TemplateSceneController: ViewContainer {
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
		
	}
}
