using UnityEngine;

/// <summary>
/// Brain of a standing enemy: never walks; while the player is in view it faces the player and
/// shoots.
/// </summary>
public class AIStanding : MonoBehaviour
{
    public bool disabled = false;
    public float viewDistance = 8f;

    private PFNpcController controller;

    void Start()
    {
        controller = GetComponent<PFNpcController>();
    }

    void Update()
    {
        controller.horizontalInput = 0;
        controller.shootInput = false;
        if (!disabled)
            Ai.aimAtPlayer(controller, viewDistance);
    }
}
