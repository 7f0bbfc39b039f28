/*
 * Holds a struct value alongside the value it was created with; set stores a new value and flags
 * it as changed, and implicit conversion to T returns the stored value.
 */
using UnityEngine;

public struct Trigger<T> where T : struct 
{

	T baseValue;
	T value;
	bool changed;

	public Trigger(T initialValue)
	{
		value = initialValue;
		baseValue = initialValue;
		changed = false;
	}


	public void set(T newValue)
	{
		value = newValue;
		changed = true;
	}

	public static implicit operator T(Trigger<T> trig)
	{
		T retValue = trig.value;
		if(trig.changed)
			trig.value = trig.baseValue;
		return retValue;
	}


}
