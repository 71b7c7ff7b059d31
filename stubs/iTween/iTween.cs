// Replaces the iTween library: MoveTo and PunchScale run on a component added to the target;
// the camera fades are a renderer's screen fade, a plain stand-in that prints each fade.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutCubic }

	Hashtable args;
	bool punch;
	float elapsed, time;
	Vector3 start;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	static void Launch(GameObject target, Hashtable args, bool punch)
	{
		iTween tw = target.GetComponent<iTween>();
		if (tw == null || tw.punch != punch) tw = target.AddComponent<iTween>();
		tw.args = args;
		tw.punch = punch;
		tw.elapsed = 0;
		tw.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1;
		tw.start = punch ? target.transform.localScale : target.transform.position;
		tw.enabled = true;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	public static void PunchScale(GameObject target, Hashtable args)
	{
		iTween running = target.GetComponent<iTween>();
		if (running != null && running.punch && running.enabled) target.transform.localScale = running.start;
		Launch(target, args, true);
	}

	float Get(string key, float fallback) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback; }

	void Update()
	{
		bool real = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		elapsed += real ? Engine.FrameTime : Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		if (punch)
		{
			// Out and back, dying away, and at rest on the start scale at the end.
			Vector3 amount = (Vector3)args["amount"];
			transform.localScale = start + amount * ((float)System.Math.Sin(t * System.Math.PI * 2) * (1 - t));
		}
		else
		{
			Vector3 to = new Vector3(Get("x", start.x), Get("y", start.y), Get("z", start.z));
			// Moves in a straight linear line whatever "easetype" says, where iTween applies an
			// ease (easeOutExpo by default).
			transform.position = Vector3.Lerp(start, to, t);
		}
		if (t >= 1)
		{
			if (punch && "loop".Equals(args["looptype"])) elapsed = 0;
			else enabled = false;
		}
	}

	public static void CameraFadeAdd() { Debug.Log("[Renderer] CameraFadeAdd"); }
	/// <summary>
	/// This only logs, where iTween's CameraFadeTo fades a full-screen texture over the given time.
	/// </summary>
	public static void CameraFadeTo(float amount, float time) { Debug.Log("[Renderer] CameraFadeTo " + amount + " " + time); }
	public static void CameraFadeFrom(float amount, float time) { Debug.Log("[Renderer] CameraFadeFrom " + amount + " " + time); }
}
