/*
 * A spinning blaster shot that explodes when removed. Start detaches the first child's particle
 * system so the trail can outlive the bullet, and Update keeps the particles on the bullet while
 * spinning it. OnDestroy stops the particles, triggers the Explosion and Death components, and
 * removes the trail 0.8 seconds later. Its scale stays at 1 whatever its damage.
 */
using UnityEngine;

public class BulletPixelblaster : Bullet {

    [HideInInspector]
    public bool flaggedExp = false;
    public GameObject explosionSpawn;
    private ParticleSystem pSystem;

    public override void Start()
    {
        base.Start();
        // Requires a child at index 0 that carries a ParticleSystem.
        Transform particleSystemChild = transform.GetChild(0);
        this.pSystem = particleSystemChild.GetComponent<ParticleSystem>();
        particleSystemChild.parent = null;
        this.pSystem.transform.rotation = transform.rotation;
        pSystem.transform.Rotate(new Vector3(0,-90,0));
    }

    public override void Update()
    {
        base.Update();
        this.pSystem.transform.position = transform.position;
        // -2000 degrees per second around z, independent of frame rate.
        transform.Rotate(new Vector3(0,0,-2000 * Time.deltaTime));
    }

    public override void updateScaleFactor()
    {
        gameObject.transform.localScale = Vector3.one;
    }

    public void OnDestroy(){
        this.pSystem.Stop();
        GetComponent<Explosion>().CauseExplosion();
        GetComponent<Death>().Kill();
        Destroy(pSystem.gameObject, 0.8f);
    }


}
