/*
 * Spins its object clockwise about z, one turn every timePeriod seconds, and resets z to 0 when
 * disabled.
 */
using System;

using UnityEngine;

[Serializable]
public class Spinner : MonoBehaviour
{

    public float timePeriod;


    public Spinner()
    {
        timePeriod = 1;
    }

    public virtual void Start()
    {
    }

    public virtual void FixedUpdate()
    {
        // Each step turns fixedDeltaTime * 360 / timePeriod degrees; a 0.02 s step with period 1
        // gives 7.2 degrees. timePeriod must be nonzero.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z - Time.fixedDeltaTime * 360 / timePeriod);
    }

    public virtual void OnDisable()
    {
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
    }
}
