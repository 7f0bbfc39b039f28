using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Routes the back key through its screen's back button while this component is enabled, so the
/// key and the button take the same path.
/// </summary>
public class ButtonBack : MonoBehaviour {

    public Button button;

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            button.onClick.Invoke();
        }
    }
}
