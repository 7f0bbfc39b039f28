/*
 * When the attached Death component raises DeathEvent, each listed transform is detached to the
 * scene root so it outlives its parent, and any ParticleSystem on it is stopped. It is then
 * destroyed after timeTillDestroy seconds if that is positive; zero or less leaves it in place.
 */
using System;
using UnityEngine;

public class UnparentOnDeath : MonoBehaviour 
{
	Death death;

	[Serializable]
	public struct ObjectToUnparent
	{
		public Transform objectToUnparent;
		public float timeTillDestroy;
	}

	public ObjectToUnparent[] objectsToUnparent;
	
	void OnEnable () 
	{
		death = GetComponent<Death>();
		death.DeathEvent+=OnDeath;
	}

	void OnDisable()
	{
		death.DeathEvent-=OnDeath;
	}
	
	void OnDeath (object source, DeathEventArgs killer) 
	{
		foreach(ObjectToUnparent o in objectsToUnparent)
		{
			o.objectToUnparent.SetParent(null);
			if(o.objectToUnparent.GetComponent<ParticleSystem>() != null)
				o.objectToUnparent.GetComponent<ParticleSystem>().Stop();

			if(o.timeTillDestroy > 0.0f)
				Destroy(o.objectToUnparent.gameObject, o.timeTillDestroy);
		}
	}
}
