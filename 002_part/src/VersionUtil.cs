/*
 * Packs a dotted version string into one integer.
 */
using System;
using UnityEngine;

[Serializable]
public class VersionUtil:MonoBehaviour
{
	/// <summary>
	/// For "1.2.3" and build 4: 1000000 + 20000 + 300 + 4 = 1020304. Fewer than three parts returns
	/// 0, and any parts after the third are ignored.
	/// </summary>
	public virtual int versionAsInt(string version, int build){
		string[] arr = version.Split(".".ToCharArray());
		if(arr.Length<3){
			return 0;
		}
		int value = 1000000*int.Parse(arr[0])+10000*int.Parse(arr[1])+100*int.Parse(arr[2])+build;
		return value;
	}
	
	public virtual int versionAsInt(string version){
		int buildNumber = 0;
		string[] arr = version.Split(".".ToCharArray());
		if(arr.Length<3){
			return 0;
		}

		int value = 1000000*int.Parse(arr[0])+10000*int.Parse(arr[1])+100*int.Parse(arr[2])+buildNumber;
		return value;
	}	

}
