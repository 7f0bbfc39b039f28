using UnityEngine;

/// <summary>
/// Shows a particle effect where its object is destroyed. shouldSpawnParticlesOnDeath turns this
/// off for all (the player's death does, a level start turns it on again); powersave mode skips it.
/// </summary>
public class SpawnParticleOnDestroy : MonoBehaviour
{
    public static bool shouldSpawnParticlesOnDeath = true;

    public GameObject particles;
    public float particleLifetime = 5;

    void OnDestroy()
    {
        if (!shouldSpawnParticlesOnDeath || PFGameHandler.instance.powersaveMode)
            return;
        Destroy(Instantiate(particles, transform.position, Quaternion.identity), particleLifetime);
    }
}
