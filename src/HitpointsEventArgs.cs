using System;
using UnityEngine;

/// <summary>
/// Carries the hitpoints left after a hit and the object that dealt it.
/// </summary>
public class HitpointsEventArgs : EventArgs
{
    public float currentHitpoints;
    public GameObject source;

    public HitpointsEventArgs(float currentHitpoints, GameObject source)
    {
        this.currentHitpoints = currentHitpoints;
        this.source = source;
    }
}
