using UnityEngine;

/// <summary>
/// An area (e.g. the chainsaw's blade) that damages every Hitpoints staying in its collider, once
/// each intervall. Its holder's side (the tag of its root) is spared; a held enemy still counts,
/// though its colliders are off.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class DamageArea : DamageIntersect
{
    public float intervall = 0.25f;

    private float timer;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer < intervall)
            return;
        timer = 0;

        Collider2D area = GetComponent<Collider2D>();
        foreach (Hitpoints hp in FindObjectsOfType<Hitpoints>())
        {
            if (hp.tag != transform.root.tag && area.OverlapPoint(hp.transform.position))
                hp.ApplyDamage(damage, gameObject);
        }
    }
}
