/*
 * Writes the current season id into the text, or the current year when the id is 0, with a space
 * after every character, so season 12 shows as "1 2 ".
 */
using UnityEngine;
using System;
using System.Text;

public class GetSeasonNumber : MonoBehaviour {

	public CCText text;
	
	public virtual void Start()
	{

		if( text != null )
        {

			double currentSeason = App.Instance().storeManager.tourService.getCurrentSeasonId();
			string result =  currentSeason != 0 ? currentSeason.ToString() : DateTime.Now.ToString("yyyy");
            
            StringBuilder sb = new StringBuilder();
            for (var i = 0; i < result.Length; i++)
                sb.Append(result[i] + " ");
            result = sb.ToString();
            
			text.Text = result;
        }

	}
}
