/*
 * Runs a settings popup whose four buttons are found by scene name in prepare, subscribed in start
 * and unsubscribed in stop. Each button closes the popup by destroying its GameObject. Before
 * closing, the about button also instantiates the AboutPopup prefab from Resources.
 */
using System;
using UnityEngine;

[Serializable]
public class SettingPopupController : MonoBehaviour
{
    public tk2dUIItem changeTourButton;
    public tk2dUIItem aboutUsButton;
    public tk2dUIItem logInButton;
    public tk2dUIItem bgCollider;

    /// <summary>
    /// prepare must run before start, because start subscribes to the fields set here. If a named
    /// object is missing, Find returns null and GetComponent throws.
    /// </summary>
    public virtual void prepare()
    {
        changeTourButton = GameObject.Find("ChangeTourButton").GetComponent<tk2dUIItem>();
        aboutUsButton = GameObject.Find("AboutButton").GetComponent<tk2dUIItem>();
        logInButton = GameObject.Find("LogInButton").GetComponent<tk2dUIItem>();
        bgCollider = GameObject.Find("BackGroundCollider").GetComponent<tk2dUIItem>();
    }

    public virtual void start()
    {
        changeTourButton.OnClick += changeTourButtonPress;
        aboutUsButton.OnClick += aboutUsButtonPress;
        logInButton.OnClick += logInButtonPress;
        bgCollider.OnClick += bgColliderPress;
    }

    public virtual void stop()
    {
        changeTourButton.OnClick -= changeTourButtonPress;
        aboutUsButton.OnClick -= aboutUsButtonPress;
        logInButton.OnClick -= logInButtonPress;
        bgCollider.OnClick -= bgColliderPress;
    }

    private void changeTourButtonPress() {
        Destroy(gameObject);
    }

    private void aboutUsButtonPress() {
        GameObject aboutController = (GameObject)Instantiate(Resources.Load("Components/AboutPopup", typeof(GameObject)));
        Destroy(gameObject);
    }

    private void logInButtonPress() {
        Destroy(gameObject);
    }

    private void bgColliderPress() {
        Destroy(gameObject);
    }
}
