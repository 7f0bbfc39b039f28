using UnityEngine;

public class WeaponKnife : WeaponInfiniteAmmo
{



    public override void FireBullet()
    {
        base.FireBullet();

        //rotates the knife knife always goes parallel to the player, like he is throwing it over him
        if (holder.isLeft)
        {
            // Both branches apply the same rotation, so facing does not change the throw pose.
            transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0, 0, -90);
        }

        //max Invoke time shouldbe 0.2secs since the player will be allowed to throw again by then
        Invoke("Reset", getCooldown() < .2f ? getCooldown() : .2f);
    }

    //resets weapon position for next knife throw
    private void Reset()
    {
        if (holder.isLeft)
        {
            // Left-facing holders are mirrored with a 180 degree y rotation.
            transform.eulerAngles = new Vector3(0, 180f, 0);
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 0f, 0);
        }
    }
}
