/*
 * Holds the next action for a user-controlled hit as an int.
 */
using UnityEngine;

[System.Serializable]
public class HitUser : MonoBehaviour {
    public int nextAction;
}
