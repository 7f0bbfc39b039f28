using UnityEngine;

/// <summary>
/// A thrown item, e.g. a grenade: each use throws one thrownObject from the holder, facing its way,
/// while amount lasts. An Explosion on it hurts only the holder's opponents.
/// </summary>
public class ItemDamage : Item
{
    public int amount;
    public GameObject thrownObject;
    public Vector2 throwForce;

    public override bool CanUse()
    {
        return base.CanUse() && amount > 0;
    }

    public override void Use(PFCharacterMovement movementComponent)
    {
        GameObject thrown = Instantiate(thrownObject, transform.position, Quaternion.identity);
        bool player = holder.tag == "Player";
        thrown.layer = LayerMask.NameToLayer(player ? "BulletPlayer" : "BulletEnemy");

        Explosion explosion = thrown.GetComponent<Explosion>();
        if (explosion)
            explosion.damageTo = player ? Explosion.DAMAGE_TO.enemy : Explosion.DAMAGE_TO.player;

        Rigidbody2D body = thrown.GetComponent<Rigidbody2D>();
        if (body)
            body.AddForce(new Vector2(holder.isLeft ? -throwForce.x : throwForce.x, throwForce.y), ForceMode2D.Impulse);

        amount--;
    }
}
