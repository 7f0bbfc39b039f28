/*
 * Picking it up reports a looted chest and adds one chest.
 */
using UnityEngine;

public class LootItemChest : LootItem {
	public override void onPickup () 
	{
		PluginAnalytics.WarehouseChestLooted();
		SaveKeys.addChest(1);
	}
}
