/*
 * Builds a fresh running game for each test and gives the tests short helpers to find scene
 * objects, send messages, press keys and let time pass. xUnit makes a new test-class instance for
 * each fact, so the constructor resets the engine's static state, reloads the levels and collects
 * every output line in Heard before any assertion runs. Parallel runs are turned off for the whole
 * assembly because every test shares that static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start program does (level "preloader", which loads "tron") and keeps
/// what the page and print() heard.
/// </summary>
public abstract class Game
{
	public static readonly string Root = FindRoot(AppContext.BaseDirectory);
	protected readonly List<string> Heard = new List<string>();
	protected readonly MainGame Main;

	/// <summary>
	/// Climbs from AppContext.BaseDirectory through each parent until one holds the solution file;
	/// if none does, the climb reaches the filesystem root, GetDirectoryName returns null and
	/// Path.Combine throws.
	/// </summary>
	static string FindRoot(string dir) { return File.Exists(Path.Combine(dir, "Tron.slnx")) ? dir : FindRoot(Path.GetDirectoryName(dir)); }

	protected Game()
	{
		// Must be set before the level loads, since WWW reads it in its constructor: an address
		// starting with the text before the first '=' gets that prefix swapped for Root/stubs/,
		// which is not http, so the file is read from disk.
		Environment.SetEnvironmentVariable("WWW_REDIRECT", "http://logos.example/projects/tron/img/=" + Root + "/stubs/");
		Engine.Reset();
		MainGame.gameIsPaused = MainGame.isOnLightJet = false;
		// Gathers page calls such as "page: addPoints(1000)" and plain print text alike, for the
		// tests to search.
		Engine.Output = Heard.Add;
		Level.Register();
		Engine.LoadLevel("preloader");
		Engine.Run(0.2f);
		Main = Get<MainGame>("MainGO");
	}

	protected static GameObject Find(string name) { return Engine.Scene.FirstOrDefault(o => o.name == name); }
	protected static T Get<T>(string name) where T : Component { return (T)Find(name).GetComponent(typeof(T)); }
	/// <summary>
	/// GUIText converts to false when absent, so labels made with TextMesh are read instead; a name
	/// with neither throws.
	/// </summary>
	protected static string Text(string name) { GUIText g = Get<GUIText>(name); return g ? g.text : Get<TextMesh>(name).text; }
	protected static Vector3 Position(string name) { return Find(name).transform.position; }
	protected static void Send(string method, object value = null) { GameObject.Find("MainGO").SendMessage(method, value); }
	protected static void Wait(float seconds) { Engine.Run(seconds); }
	protected static void Click(string name) { Find(name).SendMessage("OnMouseDown", null); }
	protected static void Trigger(string name, string other) { Find(name).SendMessage("OnTriggerEnter", Get<Collider>(other)); }
	protected static void Collide(string name) { Find(name).SendMessage("OnCollisionEnter", new Collision { contacts = new ContactPoint[1] }); }
	protected static void Key(string key, bool pressed) { Input.SetKey(key, pressed); Engine.Frame(); }
	protected static void Press(string key) { Key(key, true); Key(key, false); }
	protected static bool Enabled(string camera) { return Get<Camera>(camera).enabled; }
	/// <summary>
	/// Expects exactly one child under the orb; Single throws on none or several.
	/// </summary>
	protected static bool OrbShown(string orb) { return Find(orb).transform.Cast<Transform>().Single().gameObject.active; }

	protected static void LoadConfig()
	{
		Send("ChangeConfigPath", Path.Combine(Root, "src", "config.xml"));
		Wait(0.1f);
	}

	protected static void Near(float expected, float actual, float within = 0.01f)
	{
		Xunit.Assert.InRange(actual, expected - within, expected + within);
	}
}
