/*
 * Lets the player raise or lower the global difficulty by one step. After each step it refreshes
 * the difficulty icon, the button states, the cash bonus text and the labels, then saves the value
 * under "globalDifficulty". Start also shows the unlock message until "hardmodeUnlocked" is stored
 * as true.
 */
using UnityEngine;
using UnityEngine.UI;

public class HardmoreUI : MonoBehaviour
{
    public Sprite[] spritesDifficulty;

    public Button btnIncreaseDifficulty;
    public Button btnDecreaseDifficulty;
    public Text txtCashPercent;
    public Text txtDifficulty;
    public Image imgDifficulty;
    public Text textButtonDifficulty;
    public GameObject unlockMessage;

    // Use this for initialization
    void Start ()
    {
        refreshValues();
        unlockMessage.SetActive(!PFSaveData.instance.getValue<bool>("hardmodeUnlocked"));
    }

    public void increaseDifficulty()
    {
        PFGameHandler.instance.globalDifficulty += 1f;
        refreshValues();
    }

    public void decreaseDifficulty()
    {
        PFGameHandler.instance.globalDifficulty -= 1f;
        refreshValues();
    }

    void refreshValues()
    {
        float diff = PFGameHandler.instance.globalDifficulty;
        // The difficulty must lie between 1 and the number of sprites, since difficulty 1 maps to
        // sprite index 0.
        imgDifficulty.sprite = spritesDifficulty[(int)PFGameHandler.instance.globalDifficulty - 1];
        btnDecreaseDifficulty.interactable = diff > 1f;
        // Disabling each button at its end of the range keeps the clicks inside 1 to
        // spritesDifficulty.Length.
        btnIncreaseDifficulty.interactable = diff < spritesDifficulty.Length;

        // Each step above 1 adds 35 percent. For example, difficulty 3 shows "Cash: 170%".
        txtCashPercent.text = "Cash: " + (int)(100 + (diff - 1) * 35) + "%";
        txtDifficulty.text = diff == 1 ? "Standard Difficulty" : ("Difficulty: " + diff);
        textButtonDifficulty.text = string.Empty + diff;

        PFSaveData.instance.saveValue("globalDifficulty", PFGameHandler.instance.globalDifficulty);
    }
}
