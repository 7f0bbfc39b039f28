/*
 * Colours the Image of every direct child, forming the path to a level: green when active, red
 * when inactive. The unfinished state keeps the path red and marks the level's status image
 * yellow.
 */
using UnityEngine;
using UnityEngine.UI;

public class PathToLevels : MonoBehaviour {

    public void activatePath() {
        foreach (Transform tmp in transform) {
            tmp.GetComponent<Image>().color = Color.green;
        }
    }

    public void deactivatePath() {
        foreach (Transform tmp in transform) {
            tmp.GetComponent<Image>().color = Color.red;
        }
    }

    public void setCurrentLevelUnfinished() {
        deactivatePath();
        // The parent's child 1 is the level's status image, as laid out for LevelInfo.
        transform.parent.GetChild(1).GetComponent<Image>().color = Color.yellow;
    }
}
