/*
 * Spawns loot when the attached Death component raises DeathEvent. It subscribes in OnEnable and
 * unsubscribes in OnDisable. Once the warehouse time has run out, it removes the box and spawns
 * nothing.
 */
using System;
using UnityEngine;

public class LootBox : MonoBehaviour 
{

	[Serializable]
	public struct ObjectSpawn
	{
		public GameObject objectToSpawn;
		public int amount;
		public int deviation;
	}

	Death death;

	public ObjectSpawn[] objecstsToSpawn;
	public float explosionStrength = 1;

	// Use this for initialization
	void OnEnable () 
	{
		death = GetComponent<Death>();
		death.DeathEvent+=OnDeath;
	}

	void OnDisable()
	{
		death.DeathEvent-=OnDeath;
	}

	void Update()
	{
		if(WarehouseHandler.instance.timeLeft <= 0)
			Destroy(gameObject);
	}
	
	void OnDeath (object source, DeathEventArgs killer) 
	{
		if(WarehouseHandler.instance.timeLeft <= 0)
			return;

		foreach(ObjectSpawn oSpawn in objecstsToSpawn)
		{
			// Random.Range with ints excludes the maximum, so amount 5 with deviation 2 yields 3
			// to 6 pieces, and at least one piece is always spawned.
			int amountToSpawn = Mathf.Max(1, oSpawn.amount + UnityEngine.Random.Range(-oSpawn.deviation, oSpawn.deviation));
			for(int i = 0; i < amountToSpawn; i++)
			{
				GameObject gO = Instantiate(oSpawn.objectToSpawn,
				                            transform.position, Quaternion.Euler(0,0,UnityEngine.Random.Range(0f,360f)));
				// Each piece gets a random spin and an impulse with integer x from -2 to 1 and y
				// of 0 or 1, scaled by explosionStrength, so every spawned prefab needs a
				// Rigidbody2D.
				gO.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-2,2),UnityEngine.Random.Range(0,2))* explosionStrength, ForceMode2D.Impulse);
			}
		}
	}
}
