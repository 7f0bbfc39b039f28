/*
 * On pickup, grants the warehouse a cash value from 10 to 31, or exactly one pixel coin; the value
 * is fixed in Start.
 */
using UnityEngine;

public class LootItemCashPixelCoin : LootItem {

	public bool isPixelCoin;
	int value;

	void Start()
	{
		value = getRandValue();
	}

	public override void onPickup() 
	{
		if(isPixelCoin)
			WarehouseHandler.instance.increasePixelCoins(value);
		else
			WarehouseHandler.instance.increaseCash(value);
	}

	int getRandValue()
	{
		int i = (int)Mathf.Sqrt(Random.Range(100,1000));
		if(isPixelCoin)
		{
			i = 1;
		}
		return i;
	}
}
