/*
 * Fills the star image slots inherited from UIBase with this object's children. It then forwards a
 * star count to UIBase.setStarImages.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlagStarApply : UIBase {

    void OnEnable() {
        star1 = transform.GetChild(0).GetComponent<Image>();
        // Child 0 is always star1. Star2 and star3 are only assigned when there is more than one
        // child, so that case needs at least three children.
        if (transform.childCount > 1) {
            star2 = transform.GetChild(1).GetComponent<Image>();
            star3 = transform.GetChild(2).GetComponent<Image>();
        }
    }

    public void applyStarImages(int stars) {
        setStarImages(stars);
    }
}
