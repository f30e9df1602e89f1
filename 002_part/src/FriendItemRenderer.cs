/*
 * Renders one friend row with a name, a follow button and a small character portrait. create loads
 * the "Tiles/FriendTile" prefab, Awake caches the child widgets, and setData stores the
 * FriendTileData and runs prepareTile. prepareTile refreshes the label text, rewires the click
 * handlers and updates the portrait. The portrait models are cloned once per renderer from the
 * static FriendTileData.female and male models, then reused, with only the model matching the
 * avatar's gender shown. Tapping the row opens the friend's profile URL, and the follow button
 * dispatches the data through selected.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FriendItemRenderer : ItemRenderer
{
	public FriendTileData tileData;
	public Signal1 selected = new Signal1(typeof(FriendTileData));
	public tk2dUIItem uiItem;
	public tk2dTextMesh displayName;
	public tk2dTextMesh points;
	public tk2dUIItem followButton;
	public GameObject line;
	public CharacterModel female;
	public CharacterModel male;
	public CCText followText;

	public static Component create(TileData data)
	{
		return STUtils.createObject("Tiles/FriendTile", typeof(FriendItemRenderer));
	}

	public virtual void Awake()
	{
		displayName = this.gameObject.transform.FindChild("DisplayName").GetComponent<tk2dTextMesh>();
		points = this.gameObject.transform.FindChild("Points").GetComponent<tk2dTextMesh>();
		this.uiItem = this.gameObject.GetComponent<tk2dUIItem>();
		followButton = this.gameObject.transform.FindChild("Follow").GetComponent<tk2dUIItem>();
		line = this.gameObject.transform.FindChild("BottomDivider").gameObject;
		followText = this.followButton.gameObject.transform.FindChild("graphic").gameObject.transform.FindChild("text").GetComponent<CCText>();
	}

	public virtual void prepareTile()
	{
		displayName.text = tileData.name;
		// This handler is removed first so that repeated setData calls do not stack it, like the
		// follow handler below.
		this.uiItem.OnClick -= this.OnTileClick;
		this.uiItem.OnClick += this.OnTileClick;

		// The handler is removed before deciding whether to add it again, so a friend who is
		// already followed has no follow handler at all.
		followButton.OnClick -= this.OnFollowButtonClicked;

		if (tileData.following)
			followText.Text = StringsStore.Get("following");
		else
		{
			followText.Text = StringsStore.Get("follow");
			followButton.OnClick += this.OnFollowButtonClicked;
		}
		
		loadCharacterPortrait();
	}

	private void loadCharacterPortrait()
	{
		// Both clones are null only on the first call for this renderer. Later calls reuse them
		// and only change which one is visible and its config.
		if (female == null && male == null)
		{
			female = ((GameObject)GameObject.Instantiate(FriendTileData.female.gameObject, 
			                                                  FriendTileData.female.transform.position, FriendTileData.female.transform.rotation)).GetComponent<CharacterModel>();
			male = ((GameObject)GameObject.Instantiate(FriendTileData.male.gameObject, 
			                                                 FriendTileData.male.transform.position, FriendTileData.male.transform.rotation)).GetComponent<CharacterModel>();

			displayCharacterPortrait(male, false);
			displayCharacterPortrait(female, true);
		}

		if(tileData.avatar != null)
		{
			// Hides the unused model and stores the shown one in tileData.characterModel, then
			// applies the result of avatar.clone() to it.
			if (tileData.avatar.female) 
			{
				tileData.characterModel = female;
				male.gameObject.SetActive(false);
			}
			else 
			{
				tileData.characterModel = male;
				female.gameObject.SetActive(false);
			}

			tileData.characterModel.gameObject.SetActive(true);
			tileData.characterModel.setConfig(tileData.avatar.clone());
			
			transform.Find("CharacterPortraitThumbTransform").gameObject.SetActive(true);
		}
		else
		{
			// Without an avatar the whole portrait container is hidden, models included.
			transform.Find("CharacterPortraitThumbTransform").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Parents the model under the thumbnail container and sets the local z of each layer, from
	/// skin at -0.01 down to hat shade at -0.09, so the layers keep a fixed stacking order. The
	/// model itself sits at -1 inside a container at 0.
	/// </summary>
	private void displayCharacterPortrait(CharacterModel character, bool isFemale)
	{
		string pathBase = "CharacterPortraitThumbTransform";
		updateDepthOfComponent(pathBase, 0);

		string characterName = character.gameObject.name;
		// Update Depth of all components associated to the character
		updateDepthOfComponent(pathBase+"/"+characterName, -1);

		STUtils.AddChild(transform.Find(pathBase).gameObject,character);

		character.gameObject.SetActive (true);
		
		// The two models get slightly different x offsets and the same y.
		if (isFemale)
			character.transform.localPosition = new Vector3(-0.9702835f, 6.332937f, 0f);
		else
			character.transform.localPosition = new Vector3(-0.9482288f, 6.332937f, 0f);

		// Skin
		updateDepthOfComponent(pathBase+"/"+characterName+"/skin", -0.01f);
		
		// Detail
		updateDepthOfComponent(pathBase+"/"+characterName+"/detail", -0.05f);
		
		// Hair
		updateDepthOfComponent(pathBase+"/"+characterName+"/hairType", -0.06f);
		// Hair under hat.
		updateDepthOfComponent(pathBase+"/"+characterName+"/hairUnderHat", -0.06f);
		// Hair shade
		updateDepthOfComponent(pathBase+"/"+characterName+"/hairShade", -0.07f);
		// Hair shade under hat
		updateDepthOfComponent(pathBase+"/"+characterName+"/hairShadeUnderHat", -0.07f);
		
		// Hat
		updateDepthOfComponent(pathBase+"/"+characterName+"/hatType", -0.08f);
		// Hat shade
		updateDepthOfComponent(pathBase+"/"+characterName+"/hatShade", -0.09f);
	}
	
	/// <summary>
	/// Only local z changes. A missing path is skipped silently, so a model that lacks, for
	/// example, a hair-under-hat part is handled.
	/// </summary>
	private void updateDepthOfComponent(string name, float depth)
	{
		Transform transf = transform.Find(name);
		
		if(transf == null)
			return;
		
		GameObject component = transform.Find(name).gameObject;
		
		if(component != null)
		{
			Vector3 tempPos = component.transform.localPosition;
			tempPos.z = depth;
			component.transform.localPosition = tempPos;
		}
	}

	public override void setData(TileData data)
	{
		this.tileData = data as FriendTileData;
		this.prepareTile();
	}

	public override TileData getData()
	{
		return tileData;
	}

	private void OnTileClick()
	{
		// Opens the profile address from the data through Unity's Application.OpenURL.
		Application.OpenURL(tileData.onlineProfile);
	}

	public override float length { get { return 3.5f; } }

	/// <summary>
	/// For a friend not yet followed, the label changes and the data is dispatched; otherwise the
	/// click acts like a row tap. prepareTile attaches this handler only when following is false.
	/// </summary>
	public virtual void OnFollowButtonClicked()
	{
		if (!tileData.following)
		{
			followText.Text = StringsStore.Get("following");
			selected.dispatch(this.tileData);
		}
		else
			this.OnTileClick();
	}
}
