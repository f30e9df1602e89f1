using UnityEngine;
using System;

#pragma warning disable 0162

[Serializable]
public class GameCenterTest : MonoBehaviour
{

	public	GameCenterTest()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public  virtual void OnGUI()
	{
		// Layout values for the test buttons; nothing is drawn here yet.
		int vButtonLeft = 0; // Screen 's Left is 0
		  int vButtonHeight = 30; // Height would be 30px
		  int vButtonInGap = 5; // Vertical margin
	}

	public virtual void Main()
	{
	}
}
