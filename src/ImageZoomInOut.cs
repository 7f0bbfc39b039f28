using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ImageZoomInOut : MonoBehaviour {
    public float maxSize;
    public float minSize;
    public float speed;

    void OnEnable()
    {
        // Scale is reset on enable and disable, so an interrupted pulse never leaves the image
        // stuck at a stray size.
        this.transform.localScale = Vector3.one;
        StartCoroutine(pulse());
    }

    void OnDisable()
    {
        StopAllCoroutines();
        this.transform.localScale = Vector3.one;
    }
	
	private IEnumerator pulse()
    {
        float size = minSize;
	    while(true)
        {
            // The cosine is moved from -1..1 to 0..1, so the scale spans minSize up to maxSize.
            // Example: min 1, max 1.2 gives 1 to 1.2.
            size = minSize + ((Mathf.Cos(Time.time*speed) + 1) / 2 * (maxSize - minSize));
            this.transform.localScale = (Vector3.one*size);
            
            yield return null;
        }
    }
}
