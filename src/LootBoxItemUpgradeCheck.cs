/*
 * At start, destroys this object when none of the items from filterItemsByGroup(2, true) is below
 * max level, cash-buyable, non-ammo and non-special; an empty list also destroys it.
 */
using UnityEngine;

public class LootBoxItemUpgradeCheck : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		GameObject[] upgrades = MainUIHandler.instance.itemContainer.filterItemsByGroup(2,true);
		bool valid = true;
		foreach(GameObject obj in upgrades)
		{
			ItemInfo itemInfo = obj.GetComponent<ItemInfo>();
			if(!itemInfo.isMaxLevel() && itemInfo.canBuyWithCash() && !(itemInfo is ItemInfoAmmo)
			   && !itemInfo.isSpecialItem)
			{

				valid = false;
				break;
			}

		}
		if(valid)
			Destroy(gameObject);

	}

}
