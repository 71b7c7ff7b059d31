/*
 * Sends screen views, events, transactions and social actions to Google Analytics; screens and
 * events also go to Dataspin as the enum's integer value. Awake stores the most recently awakened
 * instance in a static field, which the delayed variants use to run their coroutines, so calling
 * them before any Awake throws on a null instance. A delayed call waits three seconds and then
 * calls the matching immediate method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CustomEventLogger : MonoBehaviour
{
	public static CustomEventLogger _instance;
	void Awake()
	{
		_instance = this;
	}

	public void StartCoroutineHelper(string name, ScreenName title)
	{
		// Starting by name resolves the method on this class, here WaitEndExecute, and passes
		// title as its single argument.
		StartCoroutine(name, title);
	}

	private IEnumerator WaitEndExecute(ScreenName title)
	{
		yield return new WaitForSeconds(3);
		LogScreen(title);
	}
	public static void LogScreenWithDelay(ScreenName title)
	{
		_instance.StartCoroutineHelper("WaitEndExecute", title);
	}

	private IEnumerator WaitEndLogEvent(EventName action, string category, string label)
	{
		yield return new WaitForSeconds(3);
		LogEvent(action, category, label);
	}

	public static void LogEventWithDelay(EventName action, string category = "Gameplay", string label = "")
	{
		// Passes the enumerator itself, since this coroutine has three parameters and a string
		// start can pass only one.
		_instance.StartCoroutine(_instance.WaitEndLogEvent(action, category, label));
	}

	public static void LogScreen(ScreenName title)
	{
		GoogleAnalytics.LogScreen (title.ToString ());
		// Dataspin receives the enum's integer value rather than its name.
		Dataspin.Instance.CustomEvent((int) title);
	}

	public static void LogEvent(EventName action, string category = "Gameplay", string label = "", float value = 0)
	{
		GoogleAnalytics.LogEvent (action.ToString (), category, label, value);
		Dataspin.Instance.CustomEvent((int) action);
	}

	public static void LogTransaction(string id, float revenue = 0, string currency = "", string affiliation = "", string item = "", int quantity = 1)
	{
		GoogleAnalytics.LogTransaction (id, revenue, currency, affiliation, item, quantity);
	}

	public static void LogSocial(string network, string action, string target)
	{
		GoogleAnalytics.LogSocial (network, action, target);
	}
}
