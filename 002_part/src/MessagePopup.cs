/*
 * Shows a single-button message popup built from a prefab. Awake finds the message text and the OK
 * button and makes sure a PopUp component exists. The OK click is attached only from showComplete
 * until hideBegin, so taps during the animations are ignored. A click dispatches ok and then
 * hides, while touching the background only hides.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
public class MessagePopup : MonoBehaviour
{
    readonly public Signal0 ok = new Signal0();
    tk2dTextMesh _message;
    tk2dUIItem okButton;
    public PopUp popup;

    public static MessagePopup create(string message)
    {
        MessagePopup component = (MessagePopup)STUtils.createObject("Components/MessagePopup", typeof(MessagePopup));
        // create fills the text but does not open the popup; show(message) does both.
        component.message = message;
        return component;
    }

    public virtual void Awake()
    {
        _message = ((gameObject.transform.FindChild("Message")).GetComponent<tk2dTextMesh>());
        okButton = ((gameObject.transform.FindChild("okButton")).GetComponent<tk2dUIItem>());
        popup = (PopUp)STUtils.AddComponentIfNotAdded(gameObject, typeof(PopUp));
        popup.hideBegin.add(() => { okButton.OnClick -= okButtonClicked; });
        popup.showComplete.add(() =>{okButton.OnClick += okButtonClicked;});
        backgroundTouched.add(popup.hide);
    }

    void okButtonClicked()
    {
        ok.dispatch();
        popup.hide();
    }

    public virtual void show(string message)
    {
        this.message = message;
        popup.show();
    }

    public virtual Signal0 backgroundTouched { get { return popup.backgroundTouched; } }
    public virtual object message
    {
        set
        {
            var textMesh = _message;
            var value_ = value;
            // Non-string values are coerced to string by the Boo runtime before being displayed.
            if (!(value is string))
                value_ = RuntimeServices.Coerce(value_, typeof(string));
            textMesh.text = (string)( value_);
        }
    }
}
