/*
 * Holds references to two tk2dTextMesh fields and one CCText field, with no logic of its own.
 */
using System;
using UnityEngine;

[System.Serializable] 
public class TutorialInstruction : MonoBehaviour
{
    public tk2dTextMesh message;
	public tk2dTextMesh messageb;
    public CCText instruction;
}
