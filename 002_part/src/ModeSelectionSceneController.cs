/*
 * Menu screen that links to other views. prepare finds the buttons, start and stop add and remove
 * their handlers, and each handler swaps in a named view.
 */
using UnityEngine;

[System.Serializable]
public class ModeSelectionSceneController : ViewContainer
{
	tk2dUIItem sdkTest;
	tk2dUIItem login;
	tk2dUIItem gameConfig;
	tk2dUIItem mainMenu;
	
	public ModeSelectionSceneController()
	{
	}

	/// <summary>
	/// Empty, so the back button does nothing on this screen.
	/// </summary>
	public override void handleBackButton()
	{
	}

	public override void prepare()
	{
		base.prepare();
		login = GameObject.Find("Login").GetComponent<tk2dUIItem>();
		gameConfig = GameObject.Find("GameConfig").GetComponent<tk2dUIItem>();
		mainMenu = GameObject.Find("MainMenu").GetComponent<tk2dUIItem>();
	}
	
	public override void start()
	{
		base.start();
		// Each button is checked before subscribing, so a field that was not found or not assigned
		// is skipped. stop runs the same checks, so every removal matches an earlier addition.
		if(sdkTest) sdkTest.OnClick += showSdkTest;
		if(login) login.OnClick += showLogin;
		if(gameConfig)gameConfig.OnClick += showGameConfig;
		if(mainMenu)mainMenu.OnClick += showMainMenu;
	}
	
	public override void stop()
	{
		if(sdkTest)sdkTest.OnClick -= showSdkTest;
		if(login)login.OnClick -= showLogin;
		if(gameConfig)gameConfig.OnClick -= showGameConfig;
		if(mainMenu)mainMenu.OnClick -= showMainMenu;
		base.stop();
	}

	public virtual void showSdkTest()
	{
		app.replaceView("SDKTestScene");
	}

	public virtual void showLogin()
	{
        app.replaceView("Login");
	}

    public virtual void showGameConfig()
	{
		app.replaceView("ConfigurationInput");
	}
	
    public virtual void showMainMenu()
    {
        app.replaceView("MainMenu");
    }

    public virtual void showVerticalScollerMenu()
    {
        app.replaceView("ClubMenu");
    }

}
