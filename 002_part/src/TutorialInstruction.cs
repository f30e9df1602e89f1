using System;
using UnityEngine;
using tk2dRuntime.TileMap;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

/// <summary>
/// Holds the tutorial text targets that tutorial steps assign in the Inspector.
/// </summary>
[System.Serializable] 
public class TutorialInstruction : MonoBehaviour
{
    public tk2dTextMesh message;
	public tk2dTextMesh messageb;
    /// <summary>
    /// CCText, not tk2dTextMesh, carries the styled instruction text.
    /// </summary>
    public CCText instruction;
}
