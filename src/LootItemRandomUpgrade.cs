/*
 * Picks an upgrade item at Start and hands it to the warehouse handler on pickup.
 */
using UnityEngine;

public class LootItemRandomUpgrade : LootItem {

	ItemInfo typeOfUpgrade;
	int upgradeTries = 0;

	// Use this for initialization
	void Start () 
	{
		GameObject[] upgrades = MainUIHandler.instance.itemContainer.filterItemsByGroup(2,true);
		setRandomUpgrade(upgrades);
	}

	void setRandomUpgrade(GameObject[] list)
	{

		typeOfUpgrade = list[Random.Range(0,list.Length)].GetComponent<ItemInfo>();
		// isValidUpgrade is true for max-level, ammo, forced-level-1, non-cash or special items,
		// and such a pick is redrawn at random, up to 25 retries.
		if(isValidUpgrade(typeOfUpgrade))
		{
			if(upgradeTries >= 25)
			{
				// After the retries, the last item in the list for which isValidUpgrade is false
				// is taken; if there is no such item, the pickup removes itself.
				foreach(GameObject obj in list)
				{
					ItemInfo itemInfo = obj.GetComponent<ItemInfo>();
					if(!isValidUpgrade(itemInfo))
					{

						typeOfUpgrade = itemInfo;
					}
				}
				if(!isValidUpgrade(typeOfUpgrade))
					Destroy(gameObject);
			}
			else
			{
				upgradeTries++;
				setRandomUpgrade(list);
			}
		}
	}

	bool isValidUpgrade(ItemInfo inf)
	{
		return inf.isMaxLevel() || (inf is ItemInfoAmmo) || inf.forceLevel1 || !inf.canBuyWithCash() || inf.isSpecialItem;
	}

	public override void onPickup () 
	{
		WarehouseHandler.instance.typeOfUpgrade = typeOfUpgrade;
	}
}
