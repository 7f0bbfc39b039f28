/*
 * Turns off horizontal scrolling on a scroll rect while the saved "firstTimeOpen" flag is still
 * false.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableScrollRectWhenInTut : MonoBehaviour {

    public ScrollRect scrollRect;

	void Start() {
        bool first = !PFSaveData.instance.getValue<bool>("firstTimeOpen");

        if (first) {
            scrollRect.horizontal = !first;
        }
    }
}
