/*
 * Watches a panel and, once it has stayed enabled and fully opaque for waitTime seconds, enables
 * or disables reciever or sends it message. Update records visibility in lastState so the timer
 * starts once for each showing and is cancelled if the panel hides first.
 */
using UnityEngine;
using System.Collections;

public class IfPanelVisibleForTime : MonoBehaviour {
	
	public UIPanel panel;
	public float waitTime = 0;
	
	int lastState = 0;
	public Action action;

	public GameObject reciever;
	public string message;
	
	public enum Action
	{
		enable, 
		disable, 
		sendMessage
	}

	void Update () {
		
		if (panel.enabled && panel.alpha == 1)
		{
			if (lastState == 0)
			{
				lastState = 1;
				StartCoroutine("TimeCheck");
			}
		}
		else
		{
			if (lastState == 1)
			{
				lastState = 0;
				StopCoroutine("TimeCheck");
			}
		}
	
	}
	
	IEnumerator TimeCheck()
	{
		yield return new WaitForSeconds(waitTime);
		
		if (action == Action.sendMessage)
		{
			reciever.SendMessage(message);
		}
		else
		{
			// Both enable and disable end here: enable activates reciever and disable deactivates
			// it.
			reciever.SetActive(action == Action.enable);
		}
		
	}
	
}
