using UnityEngine;

/// <summary>
/// Brain of a walking enemy: patrols patrolDistance to either side of where it started (turning at
/// walls), and while the player is in view it stops, turns to the player and shoots.
/// </summary>
public class Ai : MonoBehaviour
{
    public bool disabled = false;
    public float viewDistance = 8f;
    public float patrolDistance = 3f;
    [Tooltip("Share of full speed used while patrolling.")]
    public float patrolSpeed = 0.5f;

    private PFNpcController controller;
    private float startX;
    private float direction = 1;

    void Start()
    {
        controller = GetComponent<PFNpcController>();
        startX = transform.position.x;
    }

    void Update()
    {
        controller.horizontalInput = 0;
        controller.shootInput = false;
        if (disabled)
            return;

        if (Ai.aimAtPlayer(controller, viewDistance))
            return;

        float x = transform.position.x;
        if (x > startX + patrolDistance)
            direction = -1;
        else if (x < startX - patrolDistance)
            direction = 1;
        else if (Physics2D.Raycast((Vector2)transform.position, new Vector2(direction, 0), 0.7f, 1 << LayerMask.NameToLayer("StaticCollision")))
            direction = -direction;
        controller.horizontalInput = direction * patrolSpeed;
    }

    /// <summary>
    /// When the player is within distance with no static collision in between, the NPC faces the
    /// player and shoots (if it holds a weapon). Returns whether the player is in view.
    /// </summary>
    public static bool aimAtPlayer(PFNpcController npc, float distance)
    {
        PFPlayerController player = PFGameHandler.instance.player;
        if (!player)
            return false;

        Vector2 eyes = npc.transform.position;
        Vector2 toPlayer = (Vector2)player.transform.position - eyes;
        if (toPlayer.magnitude > distance)
            return false;
        if (Physics2D.Raycast(eyes, toPlayer.normalized, toPlayer.magnitude, 1 << LayerMask.NameToLayer("StaticCollision")))
            return false;

        npc.isLeft = toPlayer.x < 0;
        npc.shootInput = npc.CurrentWeapon != null;
        return true;
    }
}
