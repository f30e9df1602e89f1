/*
 * Loads one trophy image on demand, and does so in edit mode as well. Setting load with a
 * non-empty trophyId starts a single load, since Update clears the flag. With handed set and a
 * handsId, the hands image URL goes to the character's trophy; otherwise the plain trophy image
 * loads into the sprite.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
[RequireComponent(typeof(SmartSprite))]
public class TrophyPlacementTest : MonoBehaviour
{
	public string trophyId;
	public string handsId;
	public bool handed;
	public bool load;
	public CharacterModel character;
	
	public SmartSprite smartSprite;
	public readonly string urlformat = "http://static.cdn.example/db/sticktennislive/trophies/{OS}/trophy{TROPHY}@{RES}.png";
	public readonly string handUrlFormat = "http://static.cdn.example/db/sticktennislive/trophies/{OS}/trophy{TROPHY}_hands{HANDS}@{RES}.png";
	
	public virtual void Update(){
		if(load && !string.IsNullOrEmpty(trophyId)){
			load = false;
			string finalUrl = null;
			if(handed && !string.IsNullOrEmpty(handsId)){
				finalUrl = handUrlFormat.Replace("{TROPHY}",trophyId).Replace("{HANDS}",handsId);	
				character.trophy = new TrophyURL(finalUrl);
			}else{
				finalUrl = urlformat.Replace("{TROPHY}",trophyId);	
				smartSprite.load(finalUrl,"trophySilhouette");
			}

		}
	}
}
