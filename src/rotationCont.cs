using UnityEngine;
using System.Collections;

/// <summary>
/// Turns its object about axis at speed while enabled, and pulses its scale on request.
/// </summary>
public class rotationCont : MonoBehaviour {

	public float speed = 1;
	public Vector3 axis = new Vector3(0,0,1);

	bool turning;
	Vector3 pulseFrom;
	Vector3 pulseTo;
	float pulseTime;

	void Start()
	{
		startRotation();
	}

	void Update()
	{
		if (turning)
		{
			transform.Rotate(axis * speed * 60f * Time.deltaTime);
		}
	}

	public void startRotation()
	{
		turning = true;
	}

	public void setRotation(Quaternion rot)
	{
		transform.rotation = rot;
	}

	public void setScale(Vector3 scale)
	{
		transform.localScale = scale;
	}

	/// <summary>
	/// Pulses between the present scale and the given one, time seconds each way, until
	/// stopTweenScale.
	/// </summary>
	public void tweenScale(Vector3 scale, float time)
	{
		StopCoroutine("pulse");
		pulseFrom = transform.localScale;
		pulseTo = scale;
		pulseTime = time;
		StartCoroutine("pulse");
	}

	public void stopTweenScale()
	{
		StopCoroutine("pulse");
	}

	IEnumerator pulse()
	{
		while (true)
		{
			float t = 0;
			while (t < 2 * pulseTime)
			{
				t += Time.deltaTime;
				float k = t < pulseTime ? t / pulseTime : 2 - t / pulseTime;
				transform.localScale = Vector3.Lerp(pulseFrom, pulseTo, k);
				yield return null;
			}
		}
	}
}
