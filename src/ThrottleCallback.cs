using System;
using UnityEngine;

/// <summary>
/// Runs a callback on Trigger, but drops triggers that come within throttleTime seconds of the
/// last one that ran.
/// </summary>
public class ThrottleCallback
{
	public float throttleTime = 0.5f;

	private readonly Action callback;
	private readonly string name;
	private float lastRun = float.NegativeInfinity;

	public ThrottleCallback(Action callback, string name)
	{
		this.callback = callback;
		this.name = name;
	}

	public void Trigger()
	{
		if (Time.unscaledTime - lastRun < throttleTime)
		{
			Logger.Info(name + ": throttled");
			return;
		}
		lastRun = Time.unscaledTime;
		callback();
	}
}
