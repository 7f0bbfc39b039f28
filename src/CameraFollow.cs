using UnityEngine;

/// <summary>
/// Sits on the main camera: follows the player, zooms by the game handler's ZoomAmount (1 is the
/// camera's own size, the sniper adds to it) and shakes on request.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Vector3 offset = new Vector3(0, 1, 0);
    public float followSpeed = 5f;
    public float zoomSpeed = 3f;

    private Camera cam;
    private float baseSize;
    private Vector3 followPosition;
    private float shakeTime;
    private float shakeAmount;

    void Awake()
    {
        PFGameHandler.instance.cameraFollow = this;
        cam = GetComponent<Camera>();
        if (cam)
            baseSize = cam.orthographicSize;
        followPosition = transform.position;
    }

    /// <summary>
    /// Shakes the camera up to amount units each way for duration seconds.
    /// </summary>
    public void shakeCamera(float duration, float amount)
    {
        shakeTime = duration;
        shakeAmount = amount;
    }

    void LateUpdate()
    {
        float dt = Time.deltaTime;
        PFPlayerController player = PFGameHandler.instance.player;
        if (player)
        {
            Vector3 goal = player.transform.position + offset;
            float t = Mathf.Min(1f, followSpeed * dt);
            followPosition = new Vector3(Mathf.Lerp(followPosition.x, goal.x, t), Mathf.Lerp(followPosition.y, goal.y, t), followPosition.z);
        }

        Vector3 shake = Vector3.zero;
        if (shakeTime > 0)
        {
            shakeTime -= dt;
            shake = new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
        }
        transform.position = followPosition + shake;

        if (cam)
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, baseSize * PFGameHandler.instance.ZoomAmount, Mathf.Min(1f, zoomSpeed * dt));
    }
}
