// The start: does the engine player's and the page's part. It starts on the level holding the
// Preloader, then runs the commands read from standard input, one a line, until its end.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The program starts with the Preloader's scripts already woken.
	/// </summary>
	public static void Main()
	{
		Level.Register();
		Engine.LoadLevel("preloader");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Runs of spaces give no empty words. A failing or unknown command prints "cannot" and
			// reading goes on.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			try { if (!Run(words)) Console.WriteLine("cannot: " + line); }
			catch (Exception e) { Console.WriteLine("cannot: " + line + " (" + e.Message + ")"); }
		}
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>By name, inactive objects too.</summary>
	static GameObject Named(string name)
	{
		// Unlike GameObject.Find, this also finds inactive objects. The first match in scene order
		// wins, and a missing name throws.
		GameObject found = Engine.Scene.FirstOrDefault(o => o.name == name);
		if (found == null) throw new ArgumentException("no object " + name);
		return found;
	}

	/// <summary>
	/// Each key change gets its own frame, so its key-down or key-up is seen by that frame's
	/// scripts before Frame clears it.
	/// </summary>
	static void Key(string key, bool pressed)
	{
		Input.SetKey(key, pressed);
		Engine.Frame();
	}

	static bool Run(string[] w)
	{
		// The key joins the verb and the word count: "move Bike 1 2 3" becomes "move 5", and a
		// wrong count falls to default.
		switch (w[0] + " " + w.Length)
		{
		case "send 3": GameObject.Find(w[1]).SendMessage(w[2], null); break;
		case "send 4": GameObject.Find(w[1]).SendMessage(w[2], w[3]); break;
		case "press 2": Key(w[1], true); Key(w[1], false); break;
		case "hold 2": Key(w[1], true); break;
		case "release 2": Key(w[1], false); break;
		case "axis 3": Input.SetAxis(w[1], Number(w[2])); break;
		case "click 2": Named(w[1]).SendMessage("OnMouseDown", null); break;
		case "trigger 3": Named(w[1]).SendMessage("OnTriggerEnter", Named(w[2]).GetComponent(typeof(Collider))); break;
		case "collide 3":
			// This only checks that the other object exists. The collision carries one contact
			// point at the origin.
			Named(w[2]);
			Named(w[1]).SendMessage("OnCollisionEnter", new Collision { contacts = new ContactPoint[1] });
			break;
		case "move 5": Named(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4])); break;
		// The time is rounded to whole 0.02-second frames, with halves going to the even number:
		// wait 0.05 gives 2.5, so it runs 2 frames.
		case "wait 2": Engine.Run(Number(w[1])); break;
		case "show 2": Show(Named(w[1])); break;
		case "state 1":
			Console.WriteLine("timeScale {0} time {1:0.00} volume {2} fullScreen {3}", Time.timeScale, Time.time, AudioListener.volume, Screen.fullScreen);
			foreach ((Rect rect, Texture texture) in Engine.Drawn) Console.WriteLine("drawn " + texture + " " + rect);
			break;
		case "list 1": foreach (GameObject o in Engine.Scene) Console.WriteLine(o.name + (o.active ? "" : " (inactive)")); break;
		default: return false;
		}
		return true;
	}

	static void Show(GameObject o)
	{
		Console.WriteLine("{0} active {1} position {2} rotation {3}", o.name, o.active, o.transform.position, o.transform.eulerAngles);
		// Skip(1) leaves out the Transform, which is always first. Each class from the component's
		// type up to Component lists only its declared fields, so none is printed twice, and
		// internal fields are left out.
		foreach (Component c in o.GetComponents(typeof(Component)).Skip(1))
			for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (!field.IsAssembly) Console.WriteLine("  {0}.{1} = {2}", c.GetType().Name, field.Name, Text(field.GetValue(c)));
	}

	static string Text(object value)
	{
		// Material is tested before Texture. A destroyed texture fails the bool test and prints
		// null. Newlines are escaped so each field stays on one line.
		Material material = value as Material;
		if (material != null) return material.name + " (texture " + Text(material.mainTexture) + ")";
		Texture texture = value as Texture;
		if (texture) return texture.name + " " + texture.width + "x" + texture.height;
		if (value is ICollection) return "[" + string.Join(", ", ((ICollection)value).Cast<object>().Select(Text)) + "]";
		if (value == null || (value is UnityEngine.Object && !(UnityEngine.Object)value)) return "null";
		return string.Format(CultureInfo.InvariantCulture, "{0}", value).Replace("\n", "\\n");
	}
}
