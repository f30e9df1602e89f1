/*
 * At Start, shows exactly one of the two clothing objects, based on whether the stored player
 * avatar is female.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UpdateClothes : MonoBehaviour
{
	public GameObject maleClothes;
	public GameObject femaleClothes;
	
	public virtual void Start()
	{
		var playerAvatar = App.Instance().storeManager.accountStore.retrievePlayerAvatar();
		var isSexFemale = playerAvatar.female;
		maleClothes.SetActive(!isSexFemale);
		femaleClothes.SetActive(isSexFemale);
	}
}
