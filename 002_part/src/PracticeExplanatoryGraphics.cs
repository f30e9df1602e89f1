using System;
using UnityEngine;

/// <summary>
/// The tip graphics of the "Entity/PracticeExplanatoryGraphics" prefab, shown before a practice
/// drill: one picture per drill and level, the court quads they point at, and the fade that takes
/// the shown tip away. All start hidden; the practice view and entity creator switch on the ones
/// for the drill.
/// </summary>
[Serializable]
public class PracticeExplanatoryGraphics : MonoBehaviour
{
	public GameObject practicePlacement1;
	public GameObject practicePlacement2;
	public GameObject practicePlacement3;
	public GameObject practicePlacement5;
	public GameObject practiceService1;
	public GameObject practiceService2;
	public GameObject practiceService3;
	public GameObject practiceTiming1;
	public GameObject practiceTiming2;
	public GameObject courtMarking;
	public GameObject farLeftQuad;
	public GameObject nearLeftQuad;
	public GameObject nearHalfLeftQuad;
	public FadeTransition fadeTransition;
}
