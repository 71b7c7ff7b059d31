using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Records a few seconds of the score, the progress and the places of the player and the falling
/// blocks, and plays them backwards while RewindStarted is set.
/// </summary>
public class RewindManager : MonoBehaviour {

	public static bool RewindStarted;
	// Slot 0 holds the score and slot 1 the progress, as ScoreLoop writes them.
	public static float[] MyRewindFloat = new float[2];
	public static float RewindSpeed = 1;

	public int historyLength = 250;

	class Frame
	{
		public float[] floats;
		public Dictionary<Transform, Vector3> positions = new Dictionary<Transform, Vector3>();
		public Dictionary<Transform, Quaternion> rotations = new Dictionary<Transform, Quaternion>();
	}

	List<Frame> history = new List<Frame>();
	float stepsDue;

	public static void StartRewind()
	{
		RewindStarted = true;
	}

	public static void StopRewind()
	{
		RewindStarted = false;
	}

	void FixedUpdate()
	{
		if (!RewindStarted)
		{
			Record();
		}
		else
		{
			// RewindSpeed entries a step; only a fraction is carried to the next step.
			stepsDue = stepsDue % 1 + RewindSpeed;
			Frame frame = null;
			while (stepsDue >= 1 && history.Count > 1)
			{
				frame = history[history.Count - 1];
				history.RemoveAt(history.Count - 1);
				stepsDue--;
			}
			if (frame != null)
			{
				Restore(frame);
			}
		}
	}

	void Record()
	{
		Frame frame = new Frame();
		frame.floats = (float[])MyRewindFloat.Clone();
		List<Transform> moving = new List<Transform>();
		foreach (Object o in FindObjectsOfType(typeof(cube)))
		{
			moving.Add(((cube)o).transform);
		}
		foreach (Object o in FindObjectsOfType(typeof(playerController)))
		{
			moving.Add(((playerController)o).transform);
		}
		foreach (Transform t in moving)
		{
			frame.positions[t] = t.position;
			frame.rotations[t] = t.rotation;
		}
		history.Add(frame);
		if (history.Count > historyLength)
		{
			history.RemoveAt(0);
		}
	}

	void Restore(Frame frame)
	{
		frame.floats.CopyTo(MyRewindFloat, 0);
		foreach (KeyValuePair<Transform, Vector3> pair in frame.positions)
		{
			// Blocks destroyed since the recording are left out.
			if (pair.Key != null)
			{
				pair.Key.position = pair.Value;
				pair.Key.rotation = frame.rotations[pair.Key];
			}
		}
	}
}
