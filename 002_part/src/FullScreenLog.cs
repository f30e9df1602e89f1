/*
 * Keeps an on-screen debug log whose log and OnGUI do nothing unless isLogEnabled is true. log
 * appends numbered messages wrapped at 150 characters, and OnGUI draws them newest first under
 * buttons that clear the log or call the achievement service. The lists stay index-aligned:
 * newLines[k] holds the line count of messages[k]. The clear button only sets clearLogs, and the
 * next Update empties both lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class FullScreenLog : MonoBehaviour
{
	  public readonly bool isLogEnabled=false;
	  public List<string> messages;
	  public List<int> newLines;
	  public Vector2 scrollPosition;
	  public bool clearLogs=false;

	 public FullScreenLog()
	{
		messages = new List<string>();
		newLines = new List<int>();
		scrollPosition = Vector2.zero;
	}

	  public virtual void clear(){
		  messages.Clear();
		  newLines.Clear();
		
	}
	
	 public virtual void Update (){
		if(clearLogs){
			clearLogs = false;
			clear();
		}		
	}
	
 public virtual void log(string message){
  	if(isLogEnabled){
	  	message=messages.Count+" : "+message;
	  	//check for lenth 
	  	var lines= 1;
	  	var messageLen  = message.Length;
	  	var stringBuilder=new System.Text.StringBuilder(message);
	  	// Breaks before every 150th character of the prefixed text, so a 320-character message
	  	// breaks at indexes 149 and 299 and counts 3 lines, each drawn 20 units tall.
	  	for(var i=0;i<messageLen;i++){
	  		if((i+1)%150==0){
	  			stringBuilder.Insert(i,System.Environment.NewLine);
	  			lines++;
	  		}
	  	}
	  	newLines.Add(lines);
	  	messages.Add(stringBuilder.ToString());
	 }
    }
  
    public virtual void OnGUI(){
    	if(isLogEnabled){
    	if(GUI.Button (new Rect(0,0,20,20), "C"))
    		clearLogs=true;

		if(GUI.Button (new Rect(25,0,160,50), "Game Center\nDelete Achievements"))
    		App.Instance().storeManager.achievementService.resetAchievements();
    
    	if(GUI.Button (new Rect(190,0,200,50), "GooglPlay\nLoad Achievements"))
    		App.Instance().storeManager.achievementService.loadAchievements();


		float currScreenHeight=0;
		for (int i=0;i<messages.Count;i++)
		{
			var item = messages[messages.Count-i-1];
			GUI.Label (new Rect(0, currScreenHeight, 960, newLines[messages.Count-i-1]*20), item); 
			currScreenHeight += newLines[messages.Count-i-1]*20;

		}
		}
	}
}
