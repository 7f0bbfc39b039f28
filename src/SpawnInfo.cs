using System;
using UnityEngine;

/// <summary>
/// One object to spawn when something is destroyed, and where relative to it.
/// </summary>
[Serializable]
public class SpawnInfo
{
    public GameObject objToSpawn;
    public Vector2 relativeObjPos;
}
