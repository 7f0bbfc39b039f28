/*
 * Carries the object credited with a death to DeathEvent listeners.
 */
using System;
using UnityEngine;

public class DeathEventArgs : EventArgs
{
	public GameObject killer;

	public DeathEventArgs(GameObject killer)
	{
		this.killer = killer;
	}
}
