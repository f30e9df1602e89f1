using System;
using UnityEngine;

/// <summary>
/// The holder of the menu banner advert. The banner is switched off (App.setMenuBannerAdVisibility
/// is empty), so App only keeps a field of this type and the component has nothing to do.
/// </summary>
[Serializable]
public class MenuBannerAd : MonoBehaviour
{
}
