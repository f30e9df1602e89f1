/*
 * Shows a loading popup while a character model is built asynchronously. create instantiates the
 * prefab, adds a PopUp and subscribes characterLoaded to the shared static modelCreated signal. It
 * then starts the async build, shows the popup and starts a coroutine that animates dots after the
 * "please wait" text. When the model arrives, characterLoaded unsubscribes, parents the model
 * under characterTransform, and sets its scale and position. hidePopup destroys the object.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class CreateTour : MonoBehaviour 
{
	public tk2dTextMesh pleaseWaitText;
	public Transform 	characterTransform;
	public PopUp 		popUp;	
	
	public int maximumNumberOfDots;
	string textStr;
	int currentNumberOfDots;
	
	public CreateTour ()
	{
		maximumNumberOfDots = 4;
	}
	
	public static CreateTour create(PlayerConfig playerConfig)
	{
		CreateTour loadingScreen = (CreateTour)STUtils.createObject("Components/CreateTour" , typeof(CreateTour));
		loadingScreen.popUp = (PopUp)STUtils.AddComponentIfNotAdded(loadingScreen.gameObject , typeof(PopUp));
		loadingScreen.popUp.intensity = 3;
	
		// The handler is attached before createAsync so a model delivered during that call still
		// reaches characterLoaded.
		CharacterModel.modelCreated.add(loadingScreen.characterLoaded);
		CharacterModel.createAsync(playerConfig, CharacterModel.model4);
		
		loadingScreen.popUp.show();
		
		loadingScreen.start();
		
		return loadingScreen;
	}
	
	void characterLoaded(CharacterModel character)
	{
		float scale = 0.6f;
		
		// modelCreated is static, so the handler leaves at once to avoid reparenting models
		// created later for other screens.
		CharacterModel.modelCreated.remove(characterLoaded);
		
		STUtils.AddChild(characterTransform , character);

		character.transform.localScale = new Vector3(scale , scale , scale);
		
		// These three assignments together set the local position to (-10.51, -9.63, -10.75).
		character.transform.localPosition = new Vector3(-10.51f , character.transform.localPosition.y , character.transform.localPosition.z);
		character.transform.localPosition = new Vector3(character.transform.localPosition.x ,-9.63f , character.transform.localPosition.z);
		character.transform.localPosition = new Vector3( character.transform.localPosition.x , character.transform.localPosition.y , -10.75f);
	
		character.gameObject.GetComponent<AnchorPoint>().anchor = (Vector3)new Vector2(0.5f,0f);
	}
	
	public virtual void start()
	{
		// The base text is captured once, so dots replace the previous ones instead of piling up.
		textStr = pleaseWaitText.text;
		currentNumberOfDots = 0; 
		StartCoroutine(addDotsInText() );
	}
	
	public virtual IEnumerator addDotsInText()
	{
		while(true)
		{
			StringBuilder dotsStr = new StringBuilder();
			// With maximumNumberOfDots 4, the count cycles 1, 2, 3, 0, so 0 to 3 dots show,
			// changing once a second.
			currentNumberOfDots = (currentNumberOfDots + 1) %  maximumNumberOfDots ;
			for( int i = 0 ; i < currentNumberOfDots; i++ )
				dotsStr.Append(".");
			pleaseWaitText.text = textStr + dotsStr.ToString();
			yield return new WaitForSeconds(1);
		}
	}
	
	public virtual void hidePopup()
	{
		StopCoroutine(addDotsInText());
		// Destroying the GameObject also ends every coroutine running on it.
		Destroy(gameObject);
	}
}
