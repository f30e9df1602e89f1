/*
 * Picks the logo sprite from the current game mode and the player's gender. gameMode maps a mode
 * name and a scorecard flag onto Mode, and updateLogo, which Start also runs once, sets the
 * matching sprite. The scale setter resizes the logo by the same factor in x and y.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
public class LogoInit : MonoBehaviour
{

    [Serializable]
    public enum Mode
    {
        live,
        tour,
        training,
        stickTennis,
    }

    public tk2dSprite logo;
    public Mode _mode;
    public virtual void Awake(){
        // Falls back to a tk2dSprite on the same object when no logo was assigned in the
        // inspector.
        if ( ! logo)
            logo = gameObject.GetComponent<tk2dSprite>();
    }

    public virtual void Start()
    {
        updateLogo();
    }

    public virtual object scale
    {
        set
        {
             object value_ = value;
            Vector3 scaleWithX = logo.scale;
            // x and y both take the same unboxed float, and z is left as it was.
            scaleWithX.x = RuntimeServices.UnboxSingle(value_);
            Vector3 newScaleX = scaleWithX;
            logo.scale = newScaleX;
            Vector3 scaleWithY = logo.scale;
            scaleWithY.y = RuntimeServices.UnboxSingle(value);
            Vector3 newScaleY = scaleWithY;
            logo.scale = newScaleY;
        }
    }


    public virtual void gameMode(string mode, bool scorecard)
    {
        // "practice" becomes stickTennis with a scorecard and training without one; any other name
        // leaves _mode unchanged. Only Start applies the mode automatically, so call updateLogo
        // after changing it later.
        if (mode == "live")
            _mode = Mode.live;
        else if (mode == "tour")
            _mode = Mode.tour;
        else if (mode == "practice")
            if (!scorecard)
            _mode = Mode.training;

        if (mode == "practice")
        if (scorecard)
            _mode = Mode.stickTennis;

    }

    public virtual void updateLogo()
    {
        bool female = App.Instance().storeManager.accountStore.playerAccount.female;
        if (_mode == Mode.tour)
            if (female)
            logo.SetSprite("40_female_logo");
        else
            logo.SetSprite("40_male_logo");
        else if (_mode == Mode.live)
            if (female)
            logo.SetSprite("200_logo_female");
        else
            logo.SetSprite("200_logo_male");
        else if (_mode == Mode.training)
            logo.SetSprite("50_traininglogo");
        else if (_mode == Mode.stickTennis)
            logo.SetSprite("10_logo");

    }
}
