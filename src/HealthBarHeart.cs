using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One heart icon with three states. The image is fetched in Start, so setHeart must not run before
/// then.
/// </summary>
public class HealthBarHeart : MonoBehaviour
{
    public Sprite spriteEmpty;
    public Sprite spriteHalf;
    public Sprite spriteFull;

    /// <summary>
    /// Reference to the heart image.
    /// </summary>
    private Image heartImg;

    void Start()
    {
        heartImg = this.GetComponent<Image>();
    }

    /// <summary>
    /// Set the heart state.
    /// </summary>
    /// <param name="state">
    /// Defines the mapping:
    /// State 0 => Empty
    /// State 1 => Half-full
    /// State 2 => Full
    /// </param>
    public void setHeart(int state)
    {
        // Any state other than 0, 1 or 2 leaves the sprite unchanged.
        switch(state)
        {
            case 0:
                heartImg.sprite = spriteEmpty;
                break;
            case 1:
                heartImg.sprite = spriteHalf;
                break;
            case 2:
                heartImg.sprite = spriteFull;
                break;
        }
    }
}
