/*
 * Polled timer based on Time.time. start records the start time only once, reset restarts only a
 * running timer, and isDone, also reachable through implicit bool conversion, reports whether more
 * than the interval has passed while running.
 */
using UnityEngine;
public class Timer
{
	private float timerInterval;
	private float startTime;
	private bool started;

	public Timer(float interval):this(interval, false){}
	public Timer(float interval, bool autoStart)
	{
		timerInterval = interval;
		startTime = 0;
		if(autoStart)
			start();
	}

	public void start()
	{
		if(!started)
		{
			startTime = Time.time;
			started = true;
		}
	}

	public void reset()
	{
		if(started)
		{
			started = false;
			start();
		}
	} 

	public bool isDone()
	{
		// The comparison is strict, so an interval of 2 started at 10 is done only once Time.time
		// exceeds 12.
		return (Time.time - startTime > timerInterval) && started;
	}

	public float getValue()
	{
		// Ignores the started flag, so after stop it keeps counting from the last start.
		return (Time.time - startTime);
	}
	public void stop()
	{
			started = false;
	}

	public static implicit operator bool(Timer t)
	{
		return t.isDone();
	}

}
