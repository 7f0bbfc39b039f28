/*
 * Item info for a character entry, adding its character ID and the linked character object.
 */
using UnityEngine;

public class UIItemCharacter : ItemInfo {

    [Header("Character Specific")]
    public int characterID;
    public GameObject linkedCharacter;
}
