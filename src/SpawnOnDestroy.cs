using UnityEngine;

/// <summary>
/// Spawns its spawnInfos around its position when destroyed, except while the application quits.
/// </summary>
public class SpawnOnDestroy : MonoBehaviour
{
    public SpawnInfo[] spawnInfos = new SpawnInfo[0];

    protected bool isApplicationQuitting;

    void OnApplicationQuit()
    {
        isApplicationQuitting = true;
    }

    void OnDestroy()
    {
        if (isApplicationQuitting) return;

        foreach (SpawnInfo spawnInfo in spawnInfos)
        {
            Instantiate(spawnInfo.objToSpawn, spawnInfo.relativeObjPos + (Vector2) transform.position, Quaternion.identity);
        }
    }
}
