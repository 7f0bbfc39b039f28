/*
 * Writes the global difficulty into a button label once, when the component starts. For example,
 * difficulty 3 shows as "3".
 */
using UnityEngine;
using UnityEngine.UI;

public class HardmodeButtonDifficultyUpdater : MonoBehaviour
{
    public Text textDiff;
    
	// Use this for initialization
	void Start ()
    {
        textDiff.text = (string.Empty + PFGameHandler.instance.globalDifficulty);
	}
}
