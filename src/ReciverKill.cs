/*
 * When activated, kills the object through its Death component.
 */
using UnityEngine;

public class ReciverKill : ButtonReceiver
{


	private Death deathComponent;
	
	void Start()
	{
		deathComponent = GetComponent<Death>();
	}
	public override void activate()
	{
		deathComponent.Kill();
	}
}
