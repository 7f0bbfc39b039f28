using System.Collections;
using UnityEngine;

/// <summary>
/// Brings its object in each time it is enabled: it shrinks from startScale times its size to its
/// size over duration seconds, then activates the effects that follow it.
/// </summary>
public class UIEffectTitleComeIn : MonoBehaviour {

    public GameObject[] effectsToFollow;
    public float duration = 0.4f;
    public float startScale = 3f;

    private Vector3 targetScale;

    void Awake() {
        targetScale = transform.localScale;
    }

    void OnEnable() {
        StartCoroutine(comeIn());
    }

    IEnumerator comeIn() {
        float t = 0f;
        while (t < duration) {
            transform.localScale = targetScale * Mathf.Lerp(startScale, 1f, t / duration);
            yield return null;
            t += Time.deltaTime;
        }
        transform.localScale = targetScale;

        // The list is read only now, so a caller may clear it while the object is coming in.
        if (effectsToFollow != null) {
            foreach (GameObject effect in effectsToFollow) {
                effect.SetActive(true);
            }
        }
    }
}
