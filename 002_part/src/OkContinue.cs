/*
 * Two-button confirmation popup built from a prefab. The create overloads set an optional message
 * and the destroyOnHide and disallowBackgroundTouch flags. Awake locates the title, message, both
 * buttons and their CCText captions, and adds a PopUp. Each show fills the texts and opens the
 * popup, and the buttons are attached from showComplete until hideBegin. A click dispatches ok or
 * cancel before hiding, while a background touch hides without dispatching either unless a caller
 * adds its own listener, as LogoutHandler does.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
[Serializable]
public class OkContinue : MonoBehaviour
{
    readonly public Signal0 ok;
    readonly public Signal0 cancel;
    tk2dTextMesh _title;
    tk2dTextMesh _message;
    CCText _confirmButtonTitle;
    CCText _cancelButtonTitle;
    PopUp popup;
    tk2dUIItem okButton;
    tk2dUIItem cancelButton;
    bool destroyOnHide;
    bool disallowBackgroundTouch;

    public OkContinue()
    {
        ok = new Signal0();
        cancel = new Signal0();
    }

    public static OkContinue create(string message)
    {
        OkContinue component = (OkContinue)STUtils.createObject("Components/OkContinue", typeof(OkContinue));
        // A null message leaves the prefab's text in place.
        if (message != null) component.message = message;
        return component;
    }

    public static OkContinue create()
    {
        return OkContinue.create(null);
    }

    public static OkContinue create(bool destroyOnHide)
    {
        OkContinue temp = OkContinue.create(null);
        temp.destroyOnHide = destroyOnHide;
        return temp;
    }

    public static OkContinue create(bool destroyOnHide, bool disallowBackgroundTouch)
    {
        OkContinue temp = OkContinue.create(null);
        temp.destroyOnHide = destroyOnHide;
        // If Awake already ran inside createObject, it saw disallowBackgroundTouch as false and
        // subscribed popup.hide. show removes that subscription when the flag is set.
        temp.disallowBackgroundTouch = disallowBackgroundTouch;
        return temp;
    }

    public virtual void hidePopup()
    {
        popup.hide();
    }



    public virtual void Awake()
    {
        _title = ((gameObject.transform.FindChild("Title")).GetComponent<tk2dTextMesh>());
        _message = ((gameObject.transform.FindChild("Message")).GetComponent<tk2dTextMesh>());
        var okButtonT = gameObject.transform.FindChild("OkButton");
        var cancelButtonT = gameObject.transform.FindChild("CancelButton");
        okButton = okButtonT.GetComponent<tk2dUIItem>();
        cancelButton = cancelButtonT.GetComponent<tk2dUIItem>();
        // Each button caption is a CCText under graphic/cctext. If that path is missing, the
        // chained FindChild calls throw.
        _confirmButtonTitle = okButtonT.FindChild("graphic").FindChild("cctext").GetComponent<CCText>();
        _cancelButtonTitle = cancelButtonT.FindChild("graphic").FindChild("cctext").GetComponent<CCText>();
        popup = gameObject.AddComponent<PopUp>();
        popup.hideBegin.add( () => { okButton.OnClick -= okClicked; cancelButton.OnClick -= cancelClicked; } );
        popup.showComplete.add( () => { okButton.OnClick += okClicked; cancelButton.OnClick += cancelClicked; } );
        popup.intensity = 3;
        if (!disallowBackgroundTouch) backgroundTouched.add(popup.hide);
    }

    void okClicked()
    {
        ok.dispatch();
        popup.hide();
    }

    void cancelClicked()
    {
        cancel.dispatch();
        popup.hide();
    }

    public virtual Signal0 backgroundTouched { get { return popup.backgroundTouched; } }

    public virtual void show(string title, string message)
    {
        // Each show adds a one-time hideComplete listener that destroys the whole object, so a
        // destroyOnHide popup cannot be reopened after it closes.
        if (destroyOnHide) popup.hideComplete.addOnce(()=>Destroy(gameObject));
        if (disallowBackgroundTouch) backgroundTouched.remove(popup.hide);
        this.title = title;
        this.message = message;
        popup.show();
    }

    /// <summary>
    /// Unlike the two-argument show, this overload also replaces both button captions; the other
    /// one keeps whatever captions were there before.
    /// </summary>
    public virtual void show(string title, string message, string confirmButtonTitle, string cancelButtonTitle)
    {
        if (destroyOnHide) popup.hideComplete.addOnce(()=>Destroy(gameObject));
        if (disallowBackgroundTouch) backgroundTouched.remove(popup.hide);
        this.title = title;
        this.message = message;
        this.confirmButtonTitle = confirmButtonTitle;
        this.cancelButtonTitle = cancelButtonTitle;
        popup.show();
    }

    public virtual object message
    {
        set
        {
            var textMesh = _message;
            var value_ = value;
            // Non-string values are coerced to string by the Boo runtime, and the title and
            // caption setters below do the same.
            if (!(value is string))
                value_ = RuntimeServices.Coerce(value_, typeof(string));
            textMesh.text = (string)( value_);
        }
    }

    public virtual object title
    {
        set
        {
            var textMesh = _title;
            var value_ = value;
            if (!(value is string))
                value_ = RuntimeServices.Coerce(value_, typeof(string));
            textMesh.text = (string)( value_);
        }
    }

    public virtual object confirmButtonTitle
    {
        set
        {
            var textMesh = _confirmButtonTitle;
            var value_ = value;
            if (!(value is string))
                value_ = RuntimeServices.Coerce(value_, typeof(string));
            textMesh.Text = (string)(value_);
        }
    }

    public virtual object cancelButtonTitle
    {
        set
        {
            var textMesh = _cancelButtonTitle;
            var value_ = value;
            if (!(value is string))
                value_ = RuntimeServices.Coerce(value_, typeof(string));
            textMesh.Text = (string)( value_);
        }
    }
}
