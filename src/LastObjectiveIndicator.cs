using UnityEngine;

/// <summary>
/// The arrow that leads the player to the last targets of an objective (the "ObjectivePointer"
/// resource). It stays distance away from the player on the line to its target and points at it;
/// it is hidden while it has no live target.
/// </summary>
public class LastObjectiveIndicator : MonoBehaviour {

    // One sprite per objective kind: 0 enemies, 1 oil barrels, 2 crates.
    public Sprite[] sprites;
    public float distance = 1.5f;

    private SpriteRenderer spriteRenderer;
    private Transform target;

    void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.enabled = false;
    }

    public void setSprite(int i) {
        spriteRenderer.sprite = sprites[i];
    }

    public void PointObjectiveAt(Transform target) {
        this.target = target;
        LateUpdate();
    }

    void LateUpdate() {
        PFPlayerController player = PFGameHandler.instance.player;
        spriteRenderer.enabled = target && player;
        if (!spriteRenderer.enabled) {
            return;
        }

        Vector3 dir = target.position - player.transform.position;
        dir.z = 0f;
        transform.position = player.transform.position + dir.normalized * distance;
        transform.right = dir;
    }
}
