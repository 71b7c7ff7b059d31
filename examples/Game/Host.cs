using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game: builds the scene, runs frames and passes a player's typed
/// input on (the commands are listed in README).
/// </summary>
public static class Host
{
	/// <summary>Builds the scene, runs its first frame and gives the app focus, as a device does.</summary>
	public static void Launch(int seed)
	{
		Engine.SceneBuilder = GameScene.Build;
		Engine.Start(seed);
		Engine.Step();
		Engine.SendToAll("OnApplicationFocus", true);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Engine.QuitRequested; i++) Engine.Step();
	}

	// The scene object named so; for physics, the collider (a trigger for enter) nearest the player
	// whose name contains it.
	static GameObject Named(string name, string command)
	{
		if (command != "hit" && command != "enter") return Engine.FindAny(name);
		Vector3 p = GameObject.Find("Player").transform.position;
		return UnityEngine.Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.name.Contains(name) && c.name != "Player" && c.isTrigger == (command == "enter"))
			.OrderBy(c => (c.transform.position - p).magnitude).Select(c => c.gameObject).FirstOrDefault();
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Carries out one command; false once the game has quit.</summary>
	public static bool Execute(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		GameObject go = w.Length > 1 ? Named(w[1], w[0]) : null;
		bool needsObject = new[] { "send", "type", "hit", "enter", "show" }.Contains(w[0]);
		if (needsObject && go == null)
		{
			Console.WriteLine("No object named " + (w.Length > 1 ? w[1] : "") + ".");
			return true;
		}
		GameObject player = GameObject.Find("Player");
		switch (w[0])
		{
			case "wait": Wait(Number(w[1])); break;
			case "touch":
				Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
				Input.touching = true;
				break;
			case "release": Input.touching = false; break;
			case "key":
				Input.key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
				Engine.Step();
				break;
			case "send": go.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
			case "type": go.GetComponent<UILabel>().text = string.Join(" ", w.Skip(2)); break;
			case "hit":
				if (Physics.GetIgnoreLayerCollision(player.layer, go.layer))
				{
					Console.WriteLine("The collision of " + go.name + " is ignored.");
					break;
				}
				ContactPoint contact = new ContactPoint { point = go.transform.position, normal = new Vector3(0, w.Length > 2 ? Number(w[2]) : -1, 0) };
				player.SendMessage("OnCollisionEnter", new Collision { collider = go.GetComponent<Collider>(), contacts = new[] { contact } });
				break;
			case "enter": player.SendMessage("OnTriggerEnter", go.GetComponent<Collider>()); break;
			case "pause":
			case "resume":
				Engine.SendToAll("OnApplicationPause", w[0] == "pause");
				Engine.SendToAll("OnApplicationFocus", w[0] == "resume");
				break;
			case "show":
				UIRect rect = go.GetComponent<UIRect>();
				UILabel label = go.GetComponent<UILabel>();
				Console.WriteLine(go.name + ": text \"" + (label != null ? label.text : "") + "\", alpha " + (rect != null ? rect.alpha.ToString("F2") : "-")
					+ ", " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position);
				break;
			case "prefs": Console.WriteLine("data: " + PlayerPrefs.GetString("data") + "\nbestScore: " + PlayerPrefs.GetFloat("bestScore")); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("Unknown command: " + w[0] + "."); break;
		}
		return !Engine.QuitRequested;
	}
}
