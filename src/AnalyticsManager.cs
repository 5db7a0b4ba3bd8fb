/*
 * Thin wrapper that forwards named custom events and their key-value data straight to Unity
 * Analytics.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour 
{
    public static AnalyticsManager _instance = null;

	void Awake () 
	{
        _instance = this;
	}

    public static bool isInited = false;

    public static void ReportCustomEvent(string eventName, Dictionary<string, object> eventData)
    {
        Analytics.CustomEvent(eventName, eventData);
    }

}
