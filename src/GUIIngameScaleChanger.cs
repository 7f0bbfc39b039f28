/*
 * Scales the left and right in-game panels by a user-chosen factor that is kept in save data under
 * "GUIScale" and defaults to 1. A slider drives OnScaleChange, OnEnable reapplies the saved value,
 * and Reset goes back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIIngameScaleChanger : MonoBehaviour
{
    [SerializeField]
    RectTransform LeftPanel;

    [SerializeField]
    RectTransform RightPanel;

    [SerializeField]
    private Slider slider;

    const string saveString = "GUIScale";

    float scaleFactor
    {
        get
        {
            return PFSaveData.instance.getValue<float>(saveString, 1f);
        }
        set
        {
            // magic value prevention
            if (value > 2f || value < .5f)
            {
                return;
            }

            PFSaveData.instance.saveValue(saveString, value);
            LeftPanel.localScale = new Vector3(value, value, 1);
            RightPanel.localScale = new Vector3(value, value, 1);
        }
    }

    public void OnEnable()
    {
        LeftPanel.localScale = new Vector3(scaleFactor, scaleFactor, 1);
        RightPanel.localScale = new Vector3(scaleFactor, scaleFactor, 1);

        if (slider)
        {
            slider.value = scaleFactor;
        }
    }

    public void OnScaleChange(float newScale)
    {
        this.scaleFactor = newScale;
    }

    public void Reset()
    {
        scaleFactor = 1f;
        // The slider is optional, so its value is only set when one is assigned.
        if (slider)
        {
            slider.value = 1f;
        }

    }


}
