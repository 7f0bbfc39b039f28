using UnityEngine;

/// <summary>
/// Damages every Hitpoints of one side within radius, once: when told to or when its object is
/// destroyed (a grenade goes off when its bullet ends). The player's side is what is tagged
/// "Player"; the enemies' side is everything else.
/// </summary>
public class Explosion : MonoBehaviour
{
    public enum DAMAGE_TO { player, enemy }

    public DAMAGE_TO damageTo;
    public float dmg;
    public float radius = 1.5f;
    public GameObject explosionEffect;

    private bool exploded;

    public void CauseExplosion()
    {
        if (exploded)
            return;
        exploded = true;

        if (explosionEffect && !PFGameHandler.instance.powersaveMode)
            Destroy(Instantiate(explosionEffect, transform.position, Quaternion.identity), 5);

        foreach (Hitpoints hp in FindObjectsOfType<Hitpoints>())
        {
            bool playerSide = hp.tag == "Player";
            if (playerSide == (damageTo == DAMAGE_TO.player)
                && Vector2.Distance(hp.transform.position, transform.position) <= radius)
            {
                hp.ApplyDamage(dmg, gameObject);
            }
        }
    }

    void OnDestroy()
    {
        CauseExplosion();
    }
}
