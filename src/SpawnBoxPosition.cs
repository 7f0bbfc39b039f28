/*
 * While warehouse time remains, periodically throws a random crate from a random offset around
 * this position and, outside powersave mode, plays a particle effect there. Each spawn also sets
 * the warehouse startTimer flag.
 */
using UnityEngine;

public class SpawnBoxPosition : MonoBehaviour {

	public float spawnIntervall;
	public float spawnIntervallDeviation;
	public GameObject particleSystemToSpawn;
	float timer = 0;

	// Use this for initialization
	void Start () 
	{
		// Shrinks the interval to 70% for good and starts the timer at that value. For example,
		// interval 10 with deviation 2 becomes 7, so the first crate comes after 2 seconds and
		// later ones every 7 plus the deviation.
		timer+= spawnIntervall *= 0.7f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer+=Time.deltaTime;
		if(timer >= spawnIntervall + spawnIntervallDeviation && WarehouseHandler.instance.timeLeft > 0)
		{
			WarehouseHandler.instance.startTimer = true;
			timer = 0;
			Vector3 lethalOffset = new Vector3(Random.Range(-4f,4f),Random.Range(0f,2f),0);
			GameObject go = Instantiate(WarehouseHandler.instance.getRandomCrate(), transform.position + lethalOffset, Quaternion.identity);
			go.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-60f,60f),50), ForceMode2D.Impulse);
			if(!PFGameHandler.instance.powersaveMode)
			{
				Object obj = Instantiate(particleSystemToSpawn, transform.position + lethalOffset, Quaternion.identity);
				Destroy(obj,5);
			}

			// The next deviation is drawn between the negative and positive of the current one.
			spawnIntervallDeviation = Random.Range(-spawnIntervallDeviation,spawnIntervallDeviation);
		}
		
	}
}
