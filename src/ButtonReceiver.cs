/*
 * Base for objects a ButtonScript drives. Each subclass decides what activate does.
 */
using UnityEngine;

public abstract class ButtonReceiver : MonoBehaviour
{
	public abstract void activate();
}
