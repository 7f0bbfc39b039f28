/*
 * Pulses a UI element's uniform scale between minSize and maxSize, easing toward each bound frame
 * by frame and reversing once it passes it.
 */
using UnityEngine;

public class UIGrowAndShrink : MonoBehaviour {

	RectTransform rectT;
	public float minSize = 0.7f;
	public float maxSize = 1.2f;
	public float growSpeed = 1f;
	bool amGrowen;
	float currentSize;

	// Use this for initialization
	void Start () 
	{
		rectT = GetComponent<RectTransform>();
	}

	void Update () 
	{
		if(amGrowen)
		{
			// The target overshoots the bound by 0.3 because a lerp toward maxSize itself only
			// approaches it and never exceeds it, so the direction would never flip.
			currentSize = Mathf.Lerp(currentSize,(maxSize + 0.3f),Time.deltaTime * growSpeed);
			if(currentSize > maxSize)
				amGrowen = false;
		}
		else
		{
			currentSize = Mathf.Lerp(currentSize,(minSize - 0.3f),Time.deltaTime * growSpeed);
			if(currentSize < minSize)
				amGrowen = true;
		}
		rectT.localScale = Vector3.one * currentSize;
	}
}
