// Stands in for the analytics SDKs (Flurry, TalkingData's virtual currency, Umeng): each event is
// recorded in the log instead of being sent.
using System.Collections.Generic;
using UnityEngine;

public class FlurryManager : MonoBehaviour
{
	public static FlurryManager m_pIns;

	void Awake()
	{
		m_pIns = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LogEvent(string eventName)
	{
		Debug.Log("Flurry event: " + eventName);
	}

	public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log("Flurry event: " + eventName + " " + AnalyticsLog.Format(parameters));
	}
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, float currencyAmount, string currencyType, float virtualCurrencyAmount, string paymentType)
	{
		Debug.Log("TDGA charge request: " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
	}

	public static void OnChargeSuccess(string orderId)
	{
		Debug.Log("TDGA charge success: " + orderId);
	}
}

static class AnalyticsLog
{
	public static string Format(Dictionary<string, string> parameters)
	{
		List<string> parts = new List<string>();
		foreach (KeyValuePair<string, string> kv in parameters)
			parts.Add(kv.Key + "=" + kv.Value);
		return "{" + string.Join(", ", parts) + "}";
	}
}

namespace Umeng
{
	public static class Analytics
	{
		public static void Event(string eventId)
		{
			Debug.Log("Umeng event: " + eventId);
		}

		public static void Event(string eventId, Dictionary<string, string> attributes)
		{
			Debug.Log("Umeng event: " + eventId + " " + AnalyticsLog.Format(attributes));
		}
	}
}
