/*
 * Singleton that persists across scene loads and formats timestamps as zero-padded
 * year-month-day_hour-minute-second text.
 */
using System;
using UnityEngine;

public class TrackingManager : Singleton<TrackingManager>
{
	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	private string FormatDateTime(DateTime dateTime)
	{
		return $"{dateTime:yyyy-MM-dd_HH-mm-ss}";
	}

	public void TrackEvent(string eventName, bool timeStamp = false)
	{
	}
}
