using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the panels that show a level's stars: three star images and the lit and unlit sprites.
/// </summary>
public class UIBase : MonoBehaviour {

    public Image star1;
    public Image star2;
    public Image star3;

    public Sprite starOn;
    public Sprite starOff;

    /// <summary>
    /// Lights the first stars up to the given count and turns the others off. A missing star image
    /// (a flag with a single star) is skipped.
    /// </summary>
    public void setStarImages(int stars) {
        setStar(star1, stars >= 1);
        setStar(star2, stars >= 2);
        setStar(star3, stars >= 3);
    }

    void setStar(Image star, bool on) {
        if (star) {
            star.sprite = on ? starOn : starOff;
        }
    }
}
