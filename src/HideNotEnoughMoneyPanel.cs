/*
 * On click, slides notEnoughMoneyPanel from the origin to targetPos over time seconds, shaped by
 * tweenCurve.
 */
using UnityEngine;

public class HideNotEnoughMoneyPanel : MonoBehaviour {

	
	public GameObject notEnoughMoneyPanel;
	public AnimationCurve tweenCurve;
	public Vector3 targetPos;
	public float time =0.75f;
	
	public void OnClick()
	{	
		TweenPosition tw = TweenPosition.Begin(notEnoughMoneyPanel, time, targetPos);
		tw.from = new Vector3(0,0,0);
		tw.animationCurve = tweenCurve;
	}
}
