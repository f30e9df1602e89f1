/*
 * Drives a finish screen built from the Components/FinishMessage prefab. Its setters fill the
 * message lines, and person places a character model on the screen. The alpha getters hand back
 * AlphaChannel components, adding them where missing, so callers can fade the character, the
 * messages and the buttons.
 */
using System;
using UnityEngine;
using Boo.Lang;


[Serializable]
public class FinishMessage : MonoBehaviour
{
	public Transform _characterTransform;
	
	public CCText _message;
	public CCText _subMessage;
	public CCText _optionalSubMessage1;
	public CCText _optionalSubMessage2;

	public tk2dUIItem continueToScorecard;
	public tk2dUIItem continueToMatchExit;

	
	public static FinishMessage create () {
			
		return (FinishMessage)STUtils.createObject("Components/FinishMessage", typeof(FinishMessage));
	}


	public virtual CharacterModel person {
		get
		{    
			return _characterTransform.GetComponentInChildren<CharacterModel>();
		}
		
		// The value must be a MonoBehaviour whose object carries an AnchorPoint. It is reparented,
		// reset to the local origin and unit scale, and anchored at (0.5, 0). It is also given an
		// AlphaChannel so that personAlpha can find one under the character transform.
		set
		{
			MonoBehaviour _value = value as MonoBehaviour;
			
			STUtils.AddChild(_characterTransform, _value);
			_value.transform.localPosition = Vector3.zero;
			_value.transform.localScale = Vector3.one;
			_value.gameObject.GetComponent<AnchorPoint>().anchor = new Vector2(0.5f,0);
			STUtils.AddComponentIfNotAdded(_value.gameObject,typeof(AlphaChannel));
		}
	}
	
	public virtual AlphaChannel personAlpha {
		
		get { return _characterTransform.GetComponentInChildren<AlphaChannel>(); }
	}
	
	/// <summary>
	/// The value is cast to String, so a value of any other type throws InvalidCastException.
	/// </summary>
	public virtual object message {
		set { _message.Text = (String)value; }
	}
	
	public virtual AlphaChannel messageAlpha {
		
		get { return (AlphaChannel)STUtils.AddComponentIfNotAdded(_message.gameObject,typeof(AlphaChannel)); }
	}
	
	public virtual object subMessage {
		set { _subMessage.Text = (String)value; }
	}
	
	public virtual object subMessage1 {
		set { _optionalSubMessage1.Text = (String)value; }
	}
	
	public virtual object subMessage2 {
		set { _optionalSubMessage2.Text = (String)value; }
	}
	
	public virtual AlphaChannel subMessageAlpha
	{
		get
		{
			return ((AlphaChannel)STUtils.AddComponentIfNotAdded(_subMessage.gameObject, typeof(AlphaChannel))).add(_optionalSubMessage1.gameObject).add(_optionalSubMessage2.gameObject);
		}
	}
	
	public virtual AlphaChannel buttonsAlpha {
		
		get { 
			AlphaChannel _alpha = (AlphaChannel)STUtils.AddComponentIfNotAdded(continueToMatchExit.gameObject,typeof(AlphaChannel));
			return _alpha.add(continueToScorecard.gameObject); 
		}
	}
	
}
