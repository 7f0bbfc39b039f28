/*
 * Enables the animator and the alarm indicator when the warehouse is available. The indicator is
 * hidden while this renderer is visible and re-evaluated when it goes out of view.
 */
using UnityEngine;

public class WarehouseCheckWobble : MonoBehaviour {

	public GameObject warehouseAlarmIndicator;
	Animator animator;


	// Use this for initialization
	void OnEnable () 
	{
		animator = GetComponent<Animator>();
		animator.enabled = isWarehouseAvailable();
		warehouseAlarmIndicator.SetActive(isWarehouseAvailable());
	}
	
	public bool isWarehouseAvailable()
	{
		// The warehouse becomes available 12 hours (43200 s) after the saved warehouseTime ticks;
		// 13 hours elapsed gives -3600 remaining and so true, while exactly 12 hours gives 0 and
		// so false.
		long deltaTime = (System.DateTime.Now.Ticks - PFSaveData.instance.getValue<long>("warehouseTime")) / System.TimeSpan.TicksPerSecond;
		long remainingTime = 12 * 3600 - deltaTime;
		return (remainingTime < 0);
	}
	
	void OnBecameVisible()
	{
		warehouseAlarmIndicator.SetActive(false);
	}
	
	void OnBecameInvisible()
	{
		warehouseAlarmIndicator.SetActive(isWarehouseAvailable());
	}
}
