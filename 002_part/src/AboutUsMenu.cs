using UnityEngine;
 


// Extracts our AboutUs menu into separate controller
[System.Serializable]
public class AboutUsMenu : ViewContainer
{
		public tk2dUIItem helpButton;
		public tk2dUIItem moreGameButton;

		public GameObject disclaimerTopBg;
		public GameObject disclaimerBottomBg;
		public GameObject creditsTopBg;
		public GameObject creditsBottomBg;
		
		public tk2dTextMesh disclaimerText;
		public GameObject creditsParent;
        public tk2dTextMesh creditsText;
	
	
	
	
	private readonly float TOPBGLENGTH;
	private readonly float BOTTOMBGLENGTH;
	private readonly float TILEGAP;
	private readonly int MAX_CH_IN_LINE;
	private readonly int MAX_LINES_TOP_TILE;
	public tk2dUIScrollableArea scroller;
	

	
	public AboutUsMenu() : base()
	{
		TOPBGLENGTH = 16;
		BOTTOMBGLENGTH = 2.5f;
		TILEGAP = 1;
		MAX_CH_IN_LINE = 90;
		MAX_LINES_TOP_TILE = 6;
	}
	
	public override void prepare()
	{
		base.prepare();

		disclaimerText.text = StringsStore.Get("disclaimerMessageFull");
		creditsText.text = StringsStore.Get("aboutUsDescription1");
		
		float dTotalBGLength = resizeBackGround(disclaimerText, disclaimerBottomBg, disclaimerTopBg);
		
		creditsParent.transform.localPosition = new Vector3(0, -(dTotalBGLength +TILEGAP), 0);
		
		float cTotalBGLength = resizeBackGround(creditsText, creditsBottomBg, creditsTopBg);
		
		float prevContentLength = scroller.MeasureContentLength();
		
		scroller.ContentLength = dTotalBGLength+cTotalBGLength+TILEGAP;
		scroller.ItemLength = scroller.ContentLength/scroller.contentContainer.transform.childCount;
		scroller.VisibleAreaLength = scroller.ItemLength;
	}
	

	float resizeBackGround(tk2dTextMesh text, GameObject bottomBackGround, GameObject topBackGround)
	{
		string formmattedMsg = text.FormatText(text.text);
		
		int textLines = 0;
		int lastStringIndex = 0;
		Bounds textBounds = text.GetEstimatedMeshBoundsForString(text.text);
		int textLength = text.text.Length;
		
		GameObject bBgParent = bottomBackGround.transform.parent.gameObject;
		
		
		float height = 0;
		
		if(topBackGround != null)//for disclaimer message, there's only bottom tile
			height = bBgParent.transform.localPosition.y*-1+topBackGround.GetComponent<tk2dSprite>().GetBounds().extents.y*2;
		
		float h = textBounds.extents.y;
		
		if(!Mathf.Approximately(h,5.7f) && h > 5.7f)
		{
			bottomBackGround.SetActive(true);
			float scale = (textBounds.extents.y*2)*0.3563715f;
			Vector3 v3 = bottomBackGround.transform.localScale;
			v3.y = scale;
			bottomBackGround.transform.localScale = v3;
			height += bottomBackGround.GetComponent<tk2dSprite>().GetBounds().extents.y*2*bottomBackGround.transform.localScale.y;
		}
		
		return height;
	}

	
	public override void start()
	{
		base.start();
		
		helpButton.OnClick += onHelpClick;
		moreGameButton.OnClick += onMoreGamesClick;
		
	}
	
	void onHelpClick()
	{	
		FlurryManager.logEvent("Help_tapped");		
		Application.OpenURL("http://www.examplegames.example/mobile/stick-tennis-tour-android-support.php");

	}
	
	void onMoreGamesClick()
	{
		FlurryManager.logEvent("More_games_tapped");
		#if UNITY_ANDROID
		Application.OpenURL("market://search?q='Example Games ltd'");
		#endif
	}
	

	
	public override void stop()
	{
		helpButton.OnClick -= onHelpClick;
		moreGameButton.OnClick -= onMoreGamesClick;
		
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
}
