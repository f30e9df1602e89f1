/*
 * Draws one tile in a list of past live events. Setting liveData colours a standard court from the
 * venue and shows a trophy for non-daily events. isWon shows the daily win or lose badge, counter
 * shows a number for non-daily events, and isEmpty blanks the tile. Clicking the tile dispatches
 * selected with its current LiveTileData. Because of ExecuteInEditMode, Awake also runs in the
 * editor.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
[ExecuteInEditMode]
public class PastEventBox : MonoBehaviour
{
    public tk2dSprite fillSprite;
    public tk2dSprite trophy;
    public tk2dSprite daily;
    public tk2dUIItem button;
    public tk2dTextMesh count;
    public GameObject standardCourt;
    public Signal1 selected;
    LiveTileData _liveData;

    public PastEventBox()
    {
        selected = new Signal1(typeof(LiveTileData));
    }

    public virtual void Awake()
    {
        fillSprite = transform.FindChild("tileFill").GetComponent<tk2dSprite>();
        trophy = transform.FindChild("trophy").GetComponent<tk2dSprite>();
        // The click handler is attached once here and is never detached.
        button = gameObject.GetComponent<tk2dUIItem>();
        button.OnClick += onClick;
    }

    void onClick()
    {
        selected.dispatch(liveData);
    }

    public virtual LiveTileData liveData
    {
        get
        {
            return _liveData;
        }
        set
        {
            _liveData = value;
            // Daily events only store the data here; their appearance is set by the isWon setter.
            if (!_liveData.@event.isDaily)
            {
                standardCourt.SetActive(true);
                tk2dSprite court = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("court_color", typeof(tk2dSprite), standardCourt);
                tk2dSprite bgn = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("bgn_color", typeof(tk2dSprite), standardCourt);
                bgn.color = _liveData.@event.venueConfig.tileBgnColour;
                court.color = _liveData.@event.venueConfig.tileCourtColour;
                if (_liveData.eventResult.trophy.isValid)
                {
                    trophy.gameObject.SetActive(true);
                    trophy.SetSprite("205_generic_trophy");
                }
                else
                {
                    trophy.gameObject.SetActive(false);
                }
            }
        }
    }

    public virtual object isWon
    {
        set
        {
            // isWon, like counter, reads _liveData, so liveData must be set first. Setting isEmpty
            // to false shows the fill sprite again.
            isEmpty = false;
            if (_liveData.@event.isDaily)
            {
                trophy.gameObject.SetActive(false);
                daily.gameObject.SetActive(true);
                if (RuntimeServices.ToBool(value))
                    daily.SetSprite("205_dc_win");
                else
                    daily.SetSprite("205_dc_lose");
            }
            else
            {
                daily.gameObject.SetActive(false);
            }
        }
    }

    public virtual object isEmpty
    {
        set
        {
            // true hides the trophy, court, daily badge and count as well as the fill. false only
            // shows the fill and leaves the other parts as they were.
            if (RuntimeServices.ToBool(value))
            {
                trophy.gameObject.SetActive(false);
                standardCourt.SetActive(false);
                daily.gameObject.SetActive(false);
                count.gameObject.SetActive(false);
            }
            fillSprite.gameObject.SetActive(!RuntimeServices.ToBool(value));
        }
    }

    public virtual object counter
    {
        set
        {
            if (_liveData.@event.isDaily)
                count.gameObject.SetActive(false);
            else
            {
                count.text = value.ToString();
                count.gameObject.SetActive(true);
            }
        }
    }
}
