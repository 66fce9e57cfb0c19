/*
 * Static logging wrappers over Unity's Debug, plus simple millisecond timers. Info and Warn print
 * only while enabled is set, which defaults to debug builds, but Error and Exception always print.
 * TimingStart and TimingEnd share the timings dictionary and must be paired under the same key:
 * either the custom text or the caller's Class::Method name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalbelio.Utils;
using Jalbelio.Base;

public class Logger : MHModel 
{
	static public bool enabled = Debug.isDebugBuild;
	static public bool timingsEnabled = Debug.isDebugBuild;
	
	static public Dictionary<string,long> timings = new Dictionary<string, long>();

	static public void Info(string value)
	{
		if(enabled)
		{
			Debug.Log(value);
		}
	}
	
	static public void Error(string value)
	{
		Debug.LogError(value);
	}
	
	static public void Warn(string value)
	{
		if(enabled)
		{
			Debug.LogWarning(value);
		}
	}

	static public void Exception(Exception value)
	{
		Debug.LogException(value);
	}

	static public void TimingStart(string customText = "")
	{
		if(timingsEnabled)
		{
			string funcName = string.Empty;

			if(customText == string.Empty)
			{
				// Frame 1 is the method that called this one, so the key becomes, for example,
				// Player::Update.
				System.Diagnostics.StackFrame sf = new System.Diagnostics.StackFrame(1);
				System.Reflection.MethodBase method = sf.GetMethod();		
				funcName += method.DeclaringType.Name;
				funcName += "::" + sf.GetMethod().Name;
			}
			else
			{
				funcName += customText;
			}
			
			try
			{
				// Add throws on a duplicate key, so a second start before its end keeps the first
				// start time and only warns.
				timings.Add(funcName, DateTimeUtil.GetUnixTimestampMillis());
			}
			catch(Exception)
			{
				Warn("Function: " + funcName + " Already exists");
			}
		}
	}
	
	static public void TimingEnd(string customText = "")
	{
		if(timingsEnabled)
		{
			string funcName = string.Empty;

			if(customText == string.Empty)
			{
				System.Diagnostics.StackFrame sf = new System.Diagnostics.StackFrame(1);
				System.Reflection.MethodBase method = sf.GetMethod();		
				funcName += method.DeclaringType.Name;
				funcName += "::" + sf.GetMethod().Name;
			}
			else
			{
				funcName += customText;
			}
			
			if(timings.ContainsKey(funcName) == false)
			{
				Warn("Function: " + funcName + " doesn't exist");
				return;
			}
			
			long endTime = DateTimeUtil.GetUnixTimestampMillis();
			long startTime = timings[funcName];

			long difference = endTime - startTime;
			
			// Removing the key lets the same name be timed again; for example, a start at 1000 and
			// an end at 1250 logs 250 ms.
			timings.Remove(funcName);
			
			Info("Timings: Function: " + funcName + ": " + difference + " ms");
		}
	}
}
