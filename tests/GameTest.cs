using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through its host, as a player types commands, with preferences of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
	readonly TextWriter console = Console.Out;
	StringWriter output = new StringWriter();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Console.SetOut(output);
		// As in a new process, whatever an earlier test left running.
		RewindManager.StopRewind();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefs);
	}

	/// <summary>What the game and the stand-ins printed since the last call.</summary>
	protected string Output()
	{
		string s = output.ToString();
		output.GetStringBuilder().Clear();
		return s;
	}

	protected static void Run(params string[] commands)
	{
		foreach (string c in commands) Host.Execute(c);
	}

	/// <summary>A launch after the first: the start menu.</summary>
	protected void Menu()
	{
		Host.Launch(1);
		Host.Launch(2);
		Run("wait 2");
	}

	/// <summary>A run started from the menu.</summary>
	protected void Play()
	{
		Menu();
		Run("send Player hideTitle", "send Player onAnimComplete", "wait 1");
	}

	protected static GameObject Obj(string name) { return Engine.FindAny(name); }
	protected static T Get<T>(string name) where T : Component { return Obj(name).GetComponent<T>(); }
	protected static T Child<T>(string parent, string name) where T : Component
	{
		foreach (Transform t in Obj(parent).transform) if (t.name == name) return t.GetComponent<T>();
		return null;
	}

	protected static playerController Player { get { return Get<playerController>("Player"); } }
	protected static int Pref(string key) { return PreferencesManager.Instance.GetInt(key); }
	protected static string Text(string name) { return Get<UILabel>(name).text; }
	protected static float Alpha(string name) { return Obj(name).GetComponent<UIRect>().alpha; }

	protected static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	protected static void SetField(object o, string name, object value)
	{
		o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
	}

	protected static GameObject[] Clones(string name)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).Where(g => g.name == name + "(Clone)").ToArray();
	}
}
