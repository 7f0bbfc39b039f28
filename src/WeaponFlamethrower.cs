using System.Collections;
using UnityEngine;

public class WeaponFlamethrower : WeaponBullet
{
    public ParticleSystem flames;
    private bool running;

    public override void Use(PFCharacterMovement movementComponent)
    {
        // calls base class bullet spawn
        base.Use(movementComponent);
        // starts particle system
        if (!running)
        {
            // The running flag prevents a second Flames coroutine while one is active.
            StartCoroutine("Flames", movementComponent);
        }
    }

    // loops sound for flamethrower
    public override void PlayerStart()
    {
        base.PlayerStart();
        audioSource.loop = true;
    }

    // fuel is also usingsound, starts only running is false
    protected override void playShootSound()
    {
        // The shoot sound loops (set in PlayerStart), so it starts only once per burst instead of
        // per shot.
        if(!running)audioSource.Play();
    }

    //firing coroutine. Based on weather its firing.
    private IEnumerator Flames(PFCharacterMovement movementComponent)
    {
        // Ends the frame after isFiring goes false, stopping particles and the looping sound.
        while (isFiring)
        {
            if (!running)
            {
                flames.Play();
            }

            running = true;
            yield return null;
        }

        running = false;
        flames.Stop();
        audioSource.Stop();
    }
}
