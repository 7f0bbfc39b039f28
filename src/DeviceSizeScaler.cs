/*
 * Sets the canvas scaler's reference pixels per unit from the screen's physical diagonal in
 * inches. The diagonal is worked out from pixel size and dpi. Start applies the setting once, and
 * Update repeats the same calculation every frame so that screen changes are picked up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Obsolete]
public class DeviceSizeScaler : MonoBehaviour
{
    public float screenDiagonale;

    // Use this for initialization
    private void Start()
    {
        // Pixels divided by dpi give inches, and Pythagoras gives the diagonal. For example, 1080
        // by 1920 at 440 dpi gives about 2.45 by 4.36 inches, roughly a 5 inch diagonal.
        this.screenDiagonale = Mathf.Sqrt(Mathf.Pow((float)Screen.width / Screen.dpi, 2) + Mathf.Pow((float)Screen.height / Screen.dpi, 2));

        var cs = GetComponent<CanvasScaler>();
        // The bands are checked from smallest to largest, so the first upper bound the diagonal
        // falls below wins. A 5 inch screen gets 35, and anything from 15 inches up gets 13.
        if (this.screenDiagonale < 7f)
        {
            cs.referencePixelsPerUnit = 35f;
        }
        else if (this.screenDiagonale < 10f)
        {
            cs.referencePixelsPerUnit = 27f;
        }
        else if (this.screenDiagonale < 13f)
        {
            cs.referencePixelsPerUnit = 22f;
        }
        else if (this.screenDiagonale < 15f)
        {
            cs.referencePixelsPerUnit = 18f;
        }
        else // older tablet
        {
            cs.referencePixelsPerUnit = 13f;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        screenDiagonale = Mathf.Sqrt(Mathf.Pow((float)Screen.width / Screen.dpi, 2) + Mathf.Pow((float)Screen.height / Screen.dpi, 2));

        var cs = GetComponent<CanvasScaler>();
        if (this.screenDiagonale < 7f)
        {
            cs.referencePixelsPerUnit = 35f;
        }
        else if (this.screenDiagonale < 10f)
        {
            cs.referencePixelsPerUnit = 27f;
        }
        else if (this.screenDiagonale < 13f)
        {
            cs.referencePixelsPerUnit = 22f;
        }
        else if (this.screenDiagonale < 15f)
        {
            cs.referencePixelsPerUnit = 18f;
        }
        else // older tablet
        {
            cs.referencePixelsPerUnit = 13f;
        }
    }
}
