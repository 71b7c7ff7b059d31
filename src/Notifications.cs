using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the notification label: a text shown fades in, stays a moment and fades out.
/// </summary>
public class Notifications : MonoBehaviour {

	public static Notifications _instance;
	public float showTime = 2;

	void Awake()
	{
		_instance = this;
	}

	public static void show(string text)
	{
		Debug.Log("Notification: " + text);
		_instance.GetComponent<UILabel>().text = text;
		_instance.StopCoroutine("Show");
		_instance.StartCoroutine("Show");
	}

	IEnumerator Show()
	{
		TweenAlpha.Begin(gameObject, 0.3f, 1);
		// Real time, since a notification may come while the game is frozen.
		float endTime = Time.realtimeSinceStartup + showTime;
		while (endTime > Time.realtimeSinceStartup)
		{
			yield return null;
		}
		TweenAlpha.Begin(gameObject, 0.3f, 0);
	}
}
