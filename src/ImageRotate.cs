/*
 * Swings the object's z rotation back and forth between rotationStart and rotationEnd at
 * rotationSpeed degrees per second. When it overshoots either end, it clamps to that end and flips
 * the sign of the speed.
 */
using UnityEngine;

public class ImageRotate : MonoBehaviour
{
    public float rotationStart;
    public float rotationEnd;
    public float rotationSpeed;

    private float rotation;
    private bool direction;


    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Rotation starts at 0. If 0 lies outside the range, the first frame snaps it to the
        // nearer bound.
        rotation = rotation + (rotationSpeed) * Time.deltaTime;

        if (rotation > rotationEnd)
        {
            rotation = rotationEnd;
            rotationSpeed = rotationSpeed * -1f;
        }
        else if (rotation < rotationStart)
        {
            rotation = rotationStart;
            rotationSpeed = rotationSpeed * -1f;
        }
        

        transform.localEulerAngles = new Vector3(0, 0, rotation);
    }
}
