/// <summary>
/// Picking it up adds five seconds to the warehouse countdown.
/// </summary>
public class LootItemTime : LootItem {
	public override void onPickup () 
	{
		WarehouseHandler.instance.timeLeft += 5.0f;

	}
}
