/*
 * Renders one player row of a ranking. Awake finds the child text meshes and titles by name,
 * setData shows or hides the row, and prepareTile fills name, rank and points and hooks the click.
 * Each tile copies the shared male and female models once, places them in its portrait container
 * with per-layer depths, and shows the one matching the player's avatar. A tap dispatches selected
 * with the tile data and opens the player's online profile.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerRankItemRenderer : ItemRenderer {
	public PlayerRankTileData tileData;
	public Signal1 selected;
	
	public tk2dUIItem uiItem;
	public GameObject rankTitle;
	public GameObject pointsTitle;
	public tk2dTextMesh displayName;
	public tk2dTextMesh points;
	public tk2dTextMesh rank;
	public GameObject line;
	public CharacterModel female;
	public CharacterModel male;

	public PlayerRankItemRenderer()
		{
			this.selected = new Signal1(typeof(PlayerRankTileData));
		}
		
		/// <summary>
		/// Builds the tile from the Tiles/PlayerRankTile prefab; the data argument is not used.
		/// </summary>
		public static Component create(TileData data){return (Component)STUtils.createObject("Tiles/PlayerRankTile", typeof(PlayerRankItemRenderer));}
		
		/// <summary>
		/// These lookups replace any values set on the fields, so the prefab must keep children
		/// with these exact names.
		/// </summary>
		public virtual void Awake() {
			this.displayName = this.gameObject.transform.FindChild("DisplayName").GetComponent<tk2dTextMesh>();
            this.points = this.gameObject.transform.FindChild("Points").GetComponent<tk2dTextMesh>();
			this.rank = this.gameObject.transform.FindChild("Rank").GetComponent<tk2dTextMesh>();
			this.line = this.gameObject.transform.FindChild("BottomDivider").gameObject;
			this.rankTitle = this.gameObject.transform.FindChild("SWRTitle").gameObject;
			this.pointsTitle = this.gameObject.transform.FindChild("PointsTitle").gameObject;
			this.uiItem = this.gameObject.GetComponent<tk2dUIItem>();
		}
	
		public override void prepareTile(){
			// A null or empty name falls back to PLAYER plus the id, e.g. id 42 shows PLAYER42.
			displayName.text = !string.IsNullOrEmpty(this.tileData.name) ? this.tileData.name : "PLAYER"+this.tileData.playerId;
			
			if(this.tileData.rankInt >= 0)
			{
				// n0 groups digits by the current culture, e.g. 1234567 shows as 1,234,567 in
				// English; any rank above 999999999 shows the fixed text instead.
				rank.text = this.tileData.rankInt <= 999999999 ? this.tileData.rankInt.ToString("n0") : "10,000,000,000+";
				points.text = this.tileData.pointInt.ToString("n0");
			}
			else
			{
				// A negative rank hides both titles and both values.
				this.rankTitle.SetActive(false);
				rank.gameObject.SetActive(false);
				this.pointsTitle.SetActive(false);
				points.gameObject.SetActive(false);
			}
			
			// Removed before being added, so reusing the tile by calling setData again keeps
			// a single click handler.
			uiItem.OnClick -= OnTileClick;
			uiItem.OnClick += OnTileClick;	
			
			loadCharacterPortrait();
		}
		
		private void loadCharacterPortrait()
		{
			// The models are copied from the static templates only while this tile has neither, so
			// a reused tile keeps its first copies.
			if(this.female == null && this.male == null){
				female = ((GameObject)Instantiate(PlayerRankTileData.female.gameObject, PlayerRankTileData.female.transform.position, PlayerRankTileData.female.transform.rotation)).GetComponent<CharacterModel>();
				male = ((GameObject)Instantiate(PlayerRankTileData.male.gameObject, PlayerRankTileData.male.transform.position, PlayerRankTileData.male.transform.rotation)).GetComponent<CharacterModel>();
			
				displayCharacterPortrait(male, false);
				displayCharacterPortrait(female, true);
			}
			
			// The avatar picks which copy to show and hides the other; the shown copy is
			// configured from a clone of the avatar and its container is shown.
			if(tileData.avatar != null){
				if(tileData.avatar.female){
					tileData.characterModel = female;
					this.male.gameObject.SetActive(false);
				}	
				else{
					tileData.characterModel = male;
					this.female.gameObject.SetActive(false);
				}
				tileData.characterModel.setConfig(tileData.avatar.clone());
				tileData.characterModel.gameObject.SetActive(true);
				this.transform.Find("CharacterPortraitThumbTransform").gameObject.SetActive(true);
			}
			else
				this.transform.Find("CharacterPortraitThumbTransform").gameObject.SetActive(false);
			
		}
		
		private void displayCharacterPortrait(CharacterModel character, bool isfemale){
			// The container sits at z 0 and the model at z -1, and each part gets its own z, from
			// skin at -0.01 to hatShade at -0.09, so the layers stack in a fixed order.
			string transformPath = "CharacterPortraitThumbTransform";
			updateDepthOfComponent(transformPath, 0);
            string characterName = character.gameObject.name;
			updateDepthOfComponent(transformPath+"/"+characterName, -1);
			
			STUtils.AddChild(this.transform.Find(transformPath).gameObject, character);
			character.gameObject.SetActive(true);
			// The female and male copies sit at slightly different x in the same container.
			if(isfemale)
				character.transform.localPosition = new Vector3(-0.9702835f, 6.332937f, 0.0f);
            else
				character.transform.localPosition = new Vector3(-0.9482288f, 6.332937f, 0.0f);
				
			updateDepthOfComponent(transformPath+"/"+characterName+"/skin", -0.01f);
			updateDepthOfComponent(transformPath+"/"+characterName+"/detail", -0.05f);
			updateDepthOfComponent(transformPath+"/"+characterName+"/hairType", -0.06f);
			updateDepthOfComponent(transformPath+"/"+characterName+"/hairUnderHat", -0.06f);
			updateDepthOfComponent(transformPath+"/"+characterName+"/hairShade", -0.07f);
			updateDepthOfComponent(transformPath+"/"+characterName+"/hairShadeUnderHat", -0.07f);
			updateDepthOfComponent(transformPath+"/"+characterName+"/hatType", -0.08f);
			updateDepthOfComponent(transformPath+"/"+characterName+"/hatShade", -0.09f);
		}
	
		private void updateDepthOfComponent(string name, float depth){
			Transform transform = this.transform.Find(name);
			// A path that does not resolve leaves everything unchanged.
			if(transform == null) return;
			
			GameObject component = this.transform.Find(name).gameObject;
			if(component != null){
				// localPosition returns a copy, so z is set on the copy and written back, keeping
				// x and y.
				var localPosition = component.transform.localPosition;
				localPosition.z = depth;
				component.transform.localPosition = localPosition;
			}
		}

		public override void setData(TileData data) { 
			if(data != null){
				// A tile hidden by an earlier null setData is shown again before it is filled.
				if(!this.gameObject.active) this.gameObject.SetActive(true);
				
				this.tileData = data as PlayerRankTileData;
				this.prepareTile(); 
			}
			else{
				// Null data hides the tile instead of filling it.
				this.gameObject.SetActive(false);
			}
		}
		
		public override TileData getData() { return this.tileData; }
		
		private void OnTileClick() {
			selected.dispatch(this.tileData);
			// Listeners get the tile data before the profile URL opens.
			Application.OpenURL(tileData.onlineProfile);
		}
		
		public override float length {
			get { return 3.5f; }
		}
}
