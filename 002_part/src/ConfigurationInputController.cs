/*
 * Runs the match setup screen. prepare finds the scene's menus, labels, scroll areas and buttons
 * by name, fills two scrollers with one button per id from a fixed list, and seeds a MatchConfig
 * with a default venue, player and opponent. start and stop add and remove the two button click
 * handlers. The selection handlers, called from the scene, write into that same MatchConfig and
 * move the highlight color from one label to another. Each label shows a raw id, and the handlers
 * pass that text straight to the players store as the lookup key.
 */
using System;
//
using UnityEngine;
//
using Object = UnityEngine.Object;



[System.Serializable]
public class ConfigurationInputController : ViewContainer{

	public tk2dUIDropDownMenu venueDropDownMenu;

    public tk2dUIDropDownMenu matchModeDropDownMenu;
	
	public tk2dCamera root;
	
	public tk2dTextMesh waitLabel;
	
	public GameObject opponentScrollContent;
	
	public GameObject playerScrollContent;

	public tk2dUIScrollableArea OpponentScrollableArea;

	public tk2dUIScrollableArea playerScrollableArea;
	
	public tk2dTextMesh selectedOpponent;
	
	public tk2dTextMesh selectedPlayer;
	
	public tk2dUIItem gotoGame;
	
	public tk2dUIItem gotoTutorial;
	
	/// <summary>
	/// Holds the choices made on this screen. prepare writes it first and the selection handlers
	/// change it later. Each prepare call builds a new one, so earlier choices are dropped.
	/// </summary>
	MatchConfig match;
	
	//===========================================================
	//  public methods
	//===========================================================	
	public override void prepare(){
		
		base.prepare();
		
		// Scene objects are found by their exact names, so renaming one in the scene breaks the
		// lookup. Any value set on these public fields in the inspector is overwritten here.
		venueDropDownMenu = GameObject.Find("Select Venue").GetComponent<tk2dUIDropDownMenu>();
        matchModeDropDownMenu = GameObject.Find("Select Game Mode").GetComponent<tk2dUIDropDownMenu>();
        root = GameObject.Find("Main Camera").GetComponent<tk2dCamera>();
        waitLabel = GameObject.Find("WaitLabel").GetComponent<tk2dTextMesh>();
        opponentScrollContent = GameObject.Find("OpponentContent");
        playerScrollContent = GameObject.Find("PlayerContent");
		OpponentScrollableArea = GameObject.Find("OpponentScrollableArea").GetComponent<tk2dUIScrollableArea>();
		OpponentScrollableArea.snappingEnabled = false;
		playerScrollableArea = GameObject.Find("PlayerScrollableArea").GetComponent<tk2dUIScrollableArea>();
		playerScrollableArea.snappingEnabled = false;
		selectedOpponent = GameObject.Find("SelectOpponentLabel").GetComponent<tk2dTextMesh>();
		selectedPlayer = GameObject.Find("SelectPlayerLabel").GetComponent<tk2dTextMesh>();
		gotoGame = GameObject.Find("GoToGame").GetComponent<tk2dUIItem>();
		gotoTutorial = GameObject.Find("GoToTutorial").GetComponent<tk2dUIItem>();
        // The defaults set below are five sets, the training venue, "youMale" as player and
        // "tutorial" as opponent.
        match = new MatchConfig();
		match.numberOfSets = 5;
		// The labels returned here replace the ones found above. Each is the first row of its list
		// and is already highlighted. They match the defaults below: the player list starts at
		// index 0, "youMale", and the opponent list skips four ids and starts at index 4,
		// "tutorial".
		selectedPlayer = populateScroller("Player");
		selectedOpponent = populateScroller("Opponent");
		// This venue stays until OnVenueSelected replaces it with the drop-down choice.
		match.venue = Venues.getVenue("training");
		// The players store is reached through app, so app is set up here if its store manager is
		// missing. Without that, the two lookups below would dereference null.
		if(app.storeManager == null) app.init();
		match.player =app.storeManager.playersStore.retrievePlayer("youMale");
		match.opponent = app.storeManager.playersStore.retrievePlayer("tutorial");		
	}
	
	public override void start(){
		base.start();
		// prepare must run first, because it assigns these buttons. stop removes the same
		// delegates, so a start and stop cycle leaves no duplicate subscriptions.
		gotoGame.OnClick += OnGotoGameButtonClick;
		gotoTutorial.OnClick += this.OnTutorialButtonClick;
	}
	
	public override void stop(){
		gotoGame.OnClick -= OnGotoGameButtonClick;
		gotoTutorial.OnClick -= this.OnTutorialButtonClick;
		base.stop();
	}
	
	public override void handleBackButton(){
		//delete the current object and expose the prevous controllerGameObject
		Destroy(this.gameObject);
		app.popView();
	}
	
	public virtual void Start(){}
	//===========================================================
	//  private methods
	//===========================================================
	
	tk2dTextMesh populateScroller(string type){
		
		// Stays null until the first row is filled. It becomes the returned, highlighted label.
		tk2dTextMesh selectedLabel=null;
		
		// These ids are shown in the scrollers and later passed to retrievePlayer. Order matters
		// here: the first usable entry becomes the initial selection, and the Opponent list drops
		// indices 0 to 3.
		string[] playerList = new string[]{ "youMale", "youMaleClub", "youFemale", "youFemaleClub", "tutorial", "club1", "club2", "club3", "club4", "club5", "club6","annaKournikova", "amandaCoetzer", "gabrielaSabatini", "conchitaMartinez", "maryPierce", "jenniferCapriati", "virginiaWade",  "lindsayDavenport", "martinaHingis", "justineHenin", "monicaSeles", "billieJeanKing", "chrisEvert", "martinaNavratilova", "steffiGraf","margaretCourt", "timHenman", "carlosMoya", "goranIvanisevic", "yevgenyKafelnikov", "patRafter", "gustavoKuerten", "stefanEdberg", "borisBecker","matsWilander", "jimmyConnors", "johnMcEnroe", "ivanLendl", "rodLaver", "andreAgassi", "bjornBorg", "peteSampras", 
		"annaKournikovaFC", "timHenmanFC", "maryPierceFC", "goranIvanisevicFC", "martinaHingisFC", "borisBeckerFC", "justineHeninFC", "johnMcEnroeFC", "martinaNavratilovaFC", "rodLaverFC", "steffiGrafFC", "peteSamprasFC", "novakDjokovicFC", "andyMurrayFC","rogerFedererFC", "davidFerrerFC", "rafaelNadalFC", "jowilfriedTsongaFC", "serenaWilliamsFC", "victoriaAzarenkaFC","mariaSharapovaFC", "agnieszkaRadwanskaFC", "saraErraniFC", "liNaFC", "AU2012Seed1M", "AU2012Seed2M", "AU2012Seed3M", "AU2012Seed4M", "AU2012Seed5M", "AU2012Seed6M", "AU2012Seed7M", "AU2012Seed8M", "AU2012Seed9M", "AU2012Seed10M", "AU2012Seed11M", "AU2012Seed12M", "AU2012Seed13M", "AU2012Seed14M", "AU2012Seed15M", "AU2012Seed16M", "AU2012Seed1F", "AU2012Seed2F", "AU2012Seed3F", "AU2012Seed4F", "AU2012Seed5F", "AU2012Seed6F", "AU2012Seed7F", "AU2012Seed8F", "AU2012Seed9F", "AU2012Seed10F", "AU2012Seed11F", "AU2012Seed12F", "AU2012Seed13F", "AU2012Seed14F", "AU2012Seed15F", "AU2012Seed16F", "FR2012Seed1M", "FR2012Seed2M", "FR2012Seed3M", "FR2012Seed4M", "FR2012Seed5M", "FR2012Seed6M", "FR2012Seed7M", "FR2012Seed8M", "FR2012Seed9M", "FR2012Seed10M", "FR2012Seed11M", "FR2012Seed12M", "FR2012Seed13M", "FR2012Seed14M", "FR2012Seed15M", "FR2012Seed16M", "FR2012Seed1F", "FR2012Seed2F", "FR2012Seed3F", "FR2012Seed4F", "FR2012Seed5F", "FR2012Seed6F", "FR2012Seed7F", "FR2012Seed8F", "FR2012Seed9F", "FR2012Seed10F", "FR2012Seed11F", "FR2012Seed12F", "FR2012Seed13F", "FR2012Seed14F", "FR2012Seed15F", "FR2012Seed16F", "EN2012Seed1M", "EN2012Seed2M", "EN2012Seed3M", "EN2012Seed4M", "EN2012Seed5M", "EN2012Seed6M", "EN2012Seed7M", "EN2012Seed8M", "EN2012Seed9M", "EN2012Seed10M", "EN2012Seed11M", "EN2012Seed12M", "EN2012Seed13M", "EN2012Seed14M", "EN2012Seed15M", "EN2012Seed16M", "EN2012Seed1F", "EN2012Seed2F", "EN2012Seed3F", "EN2012Seed4F", "EN2012Seed5F", "EN2012Seed6F", "EN2012Seed7F", "EN2012Seed8F", "EN2012Seed9F", "EN2012Seed10F", "EN2012Seed11F", "EN2012Seed12F", "EN2012Seed13F", "EN2012Seed14F", "EN2012Seed15F", "EN2012Seed16F","US2012Seed1M", "US2012Seed2M", "US2012Seed3M", "US2012Seed4M", "US2012Seed5M", "US2012Seed6M", "US2012Seed7M", "US2012Seed8M", "US2012Seed9M", "US2012Seed10M", "US2012Seed11M", "US2012Seed12M", "US2012Seed13M", "US2012Seed14M", "US2012Seed15M", "US2012Seed16M", "US2012Seed1F", "US2012Seed2F", "US2012Seed3F", "US2012Seed4F", "US2012Seed5F", "US2012Seed6F", "US2012Seed7F", "US2012Seed8F", "US2012Seed9F", "US2012Seed10F", "US2012Seed11F", "US2012Seed12F", "US2012Seed13F", "US2012Seed14F", "US2012Seed15F", "US2012Seed16F", "AU2013_djokovic", "AU2013_federer", "AU2013_murray", "AU2013_ferrer", "AU2013_berdych", "AU2013_delpotro", "AU2013_tsonga", "AU2013_tipsarevic", "AU2013_gasquet", "AU2013_almagro", "AU2013_monaco", "AU2013_cilic", "AU2013_raonic", "AU2013_simon", "AU2013_wawrinka", "AU2013_nishikori", "AU2013_azarenka", "AU2013_sharapova", "AU2013_williams", "AU2013_radwanska", "AU2013_kerber", "AU2013_na", "AU2013_errani", "AU2013_kvitova", "AU2013_stosur", "AU2013_wozniacki", "AU2013_bartoli", "AU2013_petrova", "AU2013_ivanovic", "AU2013_kirilenko", "AU2013_cibulkova", "AU2013_vinci", "FR2013_djokovic", "FR2013_federer", "FR2013_nadal", "FR2013_ferrer", "FR2013_berdych", "FR2013_tsonga", "FR2013_gasquet", "FR2013_tipsarevic", "FR2013_wawrinka", "FR2013_cilic", "FR2013_almagro", "FR2013_haas", "FR2013_nishikori", "FR2013_raonic", "FR2013_simon", "FR2013_kohlschreiber", "FR2013_williams", "FR2013_sharapova", "FR2013_azarenka", "FR2013_radwanska", "FR2013_errani", "FR2013_na", "FR2013_kvitova", "FR2013_kerber", "FR2013_stosur", "FR2013_wozniacki", "FR2013_petrova", "FR2013_kirilenko", "FR2013_bartoli", "FR2013_ivanovic", "FR2013_vinci", "FR2013_cibulkova", "EN2013_djokovic", "EN2013_murray", "EN2013_federer", "EN2013_ferrer", "EN2013_nadal", "EN2013_tsonga", "EN2013_berdych", "EN2013_delpotro", "EN2013_gasquet", "EN2013_cilic", "EN2013_wawrinka", "EN2013_nishikori", "EN2013_haas", "EN2013_tipsarevic", "EN2013_almagro", "EN2013_kohlschreiber", "EN2013_williams", "EN2013_azarenka", "EN2013_sharapova", "EN2013_radwanska", "EN2013_errani", "EN2013_na", "EN2013_kerber", "EN2013_kvitova", "EN2013_wozniacki", "EN2013_kirilenko", "EN2013_vinci", "EN2013_ivanovic", "EN2013_petrova", "EN2013_stosur", "EN2013_bartoli", "EN2013_jankovic", "US2013_djokovic", "US2013_nadal", "US2013_murray", "US2013_ferrer", "US2013_berdych", "US2013_delpotro", "US2013_federer", "US2013_gasquet", "US2013_wawrinka", "US2013_raonic", "US2013_nishikori", "US2013_haas", "US2013_isner", "US2013_janowicz", "US2013_almagro", "US2013_fognini", "US2013_williams", "US2013_azarenka", "US2013_radwanska", "US2013_errani", "US2013_na", "US2013_wozniacki", "US2013_kvitova", "US2013_kerber", "US2013_jankovic", "US2013_vinci", "US2013_stosur", "US2013_flipkens", "US2013_ivanovic", "US2013_kirilenko", "US2013_stephens", "US2013_lisicki", "FR2013_stephens", "FR2013_monaco", "FR2013_isner", "FR2013_murray", "FR2013_delpotro", "US2013_cibulkova", "US2013_simon", "US2013_monaco", "US2013_tsonga", "US2013_tipsarevic", "US2013_cilic", "US2013_petrova", "US2013_bartoli", "US2013_sharapova", "EN2013_stephens", "EN2013_cibulkova", "EN2013_simon", "EN2013_monaco", "EN2013_isner", "EN2013_raonic", "bernardTomic", "davidNalbandian", "lauraRobson", "saniaMirza"};
		   
		// Counts the rows placed so far, which is also the slot index used for the vertical
		// offset.
		int count =0;
		// The template is looked up by type, so "Player" finds "PlayerTestText". The template
		// itself becomes row 0 instead of being cloned for it.
		GameObject sampleButton = GameObject.Find(type+"TestText");
	
		for(int i=0; i< playerList.Length; i++){
			string playerName=playerList[i];
			// Opponents skip the first four ids, so their row number runs four behind i: i = 4 is
			// row 0 and i = 7 is row 3.
			if(type=="Opponent" && i<4){ continue;}
			if(count ==0){
				// Only the first text mesh child gets the id and becomes the returned label,
				// because the loop breaks after one pass.
				foreach (tk2dTextMesh text in sampleButton.GetComponentsInChildren<tk2dTextMesh>()) {
					text.text = playerName;
					selectedLabel = text;
					break;
				}
				count++;
			}else{
				// Each later row is a copy of the template and is placed under the matching scroll
				// content.
				GameObject newButton =(GameObject)Instantiate(sampleButton);

				if(type=="Opponent"){
					newButton.transform.parent=opponentScrollContent.transform;
				}else{
					newButton.transform.parent=playerScrollContent.transform;
				}
				// Rows stack downward 2 world units apart and keep the template's x and z. For
				// example, row 3 sits at the template's y minus 6.
				newButton.transform.position= new Vector3(sampleButton.transform.position.x, sampleButton.transform.position.y- count*2, sampleButton.transform.position.z);
				foreach (tk2dTextMesh text in newButton.GetComponentsInChildren(typeof(tk2dTextMesh))) {
					text.text = playerName;
				}
				// Setting parent keeps the world scale by adjusting the local scale, so this line
				// puts the clone back to the content's own scale.
				newButton.transform.localScale = new Vector3(1,1,1);
				
				count++;
			}
		}

        // This is the highlight color. The selection handlers use the same value for a chosen
        // label and white for the one they deselect.
        selectedLabel.color = new Color(0.73f, 1f, 1f);

		if(type=="Opponent"){
			// The content length is the row count minus 10, so 50 rows gives 40. The player area
			// always gets 4 more than the opponent area, because its list keeps the first four
			// ids.
			OpponentScrollableArea.ContentLength = count-10;
		}else{
			playerScrollableArea.ContentLength = count-10;
		}
		
		return selectedLabel;
	}
	
	public virtual void OnGUI(){
		// Draws two debug rows, row 0 and row 1, in the top-right corner through OnGUIStats.
		OnGUIStats.Display("Platform", tk2dSystem.CurrentPlatform, 0);
		OnGUIStats.Display("TargetResolution", root.TargetResolution.ToString(), 1);
	}
	
	//===========================================================
	//  public methods - event handlers
	//===========================================================
	
	public virtual void OnGotoGameButtonClick(){
		// Only sets the wait text. The tutorial handler below also switches the view.
		waitLabel.text = "Loading......";
	}

    public virtual void OnTutorialButtonClick()
    {
        waitLabel.text = "Loading......";
        // Swaps this view for the tutorial view after showing the wait text.
        app.replaceView("TutorialView");

    }
	
	public virtual void OnVenueSelected(){

        // The menu gives its display text. Venues.UItoId turns that into the venue id that
        // getVenue expects.
        string font = venueDropDownMenu.SelectedItem;

        match.venue = Venues.getVenue(Venues.UItoId(font));
	}

    public virtual void OnOpponentSelected(tk2dUIItem obj)
    {
        // The previous label goes back to white. It is null only if no label was set, and prepare
        // sets one by storing the first row's label.
        if (selectedOpponent != null)
        {
            selectedOpponent.color = new Color(1f, 1f, 1f);

        }
        // Every text mesh under the clicked item is highlighted. If there are several, the last
        // one becomes selectedOpponent and supplies the id.
        foreach (tk2dTextMesh text in obj.GetComponentsInChildren(typeof(tk2dTextMesh)))
        {
            text.color = new Color(0.73f, 1f, 1f);
            selectedOpponent = text;
        }
        // The label text is the id that populateScroller wrote, so it works directly as the store
        // key.
        match.opponent = app.storeManager.playersStore.retrievePlayer(selectedOpponent.text);
    }

    public virtual void OnPlayerSelected(tk2dUIItem obj)
    {
        if (selectedPlayer != null)
        {
            selectedPlayer.color = new Color(1f, 1f, 1f);

        }
        foreach (tk2dTextMesh text in obj.GetComponentsInChildren(typeof(tk2dTextMesh)))
        {
            text.color = new Color(0.73f, 1f, 1f);
            selectedPlayer = text;
        }
        // Works the same way as the opponent handler, but updates match.player from the clicked
        // player label.
        match.player = app.storeManager.playersStore.retrievePlayer(selectedPlayer.text);
    }

    /// <summary>
    /// Empty, so choosing a match mode leaves match unchanged.
    /// </summary>
    public virtual void onMatchModeSelected()
    {
    }
}
