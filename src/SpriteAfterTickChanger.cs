using UnityEngine;

/// <summary>
/// Changes the sprite of this object's SpriteRenderer one tick later, at the end of the next
/// frame, so what else sets the sprite while the object starts does not undo the change.
/// </summary>
public class SpriteAfterTickChanger : MonoBehaviour
{
    private Sprite newSprite;

    public void changeSprite(Sprite sprite)
    {
        newSprite = sprite;
    }

    void LateUpdate()
    {
        if (newSprite)
        {
            GetComponent<SpriteRenderer>().sprite = newSprite;
            newSprite = null;
        }
    }
}
