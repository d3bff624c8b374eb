// Stand-in for the engine's player: the loaded level, the frame loop that calls the scripts'
// magic methods by name, coroutines, and the end-of-frame level load and Destroy. The host
// registers its levels here, runs frames and reads what was printed and drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
	public static class Engine
	{
		/// <summary>The real time one frame lasts.</summary>
		public const float FrameTime = 0.02f;
		public static readonly List<GameObject> Scene = new List<GameObject>();
		public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
		/// <summary>What the last OnGUI pass drew.</summary>
		public static readonly List<(Rect, Texture)> Drawn = new List<(Rect, Texture)>();
		/// <summary>Where print() lines, the page's calls and script errors go.</summary>
		public static Action<string> Output = Console.WriteLine;
		internal static readonly List<UnityEngine.Object> Destroyed = new List<UnityEngine.Object>();
		internal static string PendingLevel;
		static readonly List<Routine> routines = new List<Routine>();
		static float fixedTimeOwed;
		static int frameCount;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float until;
			public int frame;
		}

		/// <summary>Empties the scene and sets clock, input, screen and sound back to their start.</summary>
		public static void Reset()
		{
			Scene.Clear(); Levels.Clear(); Drawn.Clear(); Destroyed.Clear(); routines.Clear();
			PendingLevel = null; fixedTimeOwed = 0; frameCount = 0;
			Time.time = 0; Time.timeScale = 1; Time.frameDelta = 0;
			Input.axes.Clear(); Input.held.Clear(); Input.down.Clear(); Input.up.Clear();
			AudioListener.volume = 1; Screen.fullScreen = false;
		}

		/// <summary>Replaces the scene with a registered level, then wakes its scripts (Awake, then
		/// Main, UnityScript's top-level code) once every object of it exists.</summary>
		public static void LoadLevel(string name)
		{
			Scene.Clear();
			routines.Clear();
			Levels[name]();
			foreach (MonoBehaviour script in ActiveScripts()) Wake(script);
		}

		static IEnumerable<MonoBehaviour> ActiveScripts()
		{
			return Scene.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Wake(MonoBehaviour script)
		{
			if (script.awoken) return;
			script.awoken = true;
			Call(script, "Awake");
			Call(script, "Main");
		}

		/// <summary>One frame: Start for new scripts, FixedUpdate as often as the scaled clock owes
		/// it, Update, coroutines, LateUpdate, OnGUI; then Destroy and a level load take effect.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.frameDelta = FrameTime * Time.timeScale;
			Time.time += Time.frameDelta;
			foreach (MonoBehaviour script in ActiveScripts())
				if (script.enabled && !script.started)
				{
					Wake(script);
					script.started = true;
					Call(script, "Start");
				}
			for (fixedTimeOwed += Time.frameDelta; fixedTimeOwed >= Time.fixedDeltaTime; fixedTimeOwed -= Time.fixedDeltaTime)
			{
				Time.inFixedStep = true;
				CallAll("FixedUpdate");
				foreach (GameObject o in Scene.ToList()) if (o.active) ((Rigidbody)o.GetComponent(typeof(Rigidbody)))?.Step();
				Time.inFixedStep = false;
			}
			CallAll("Update");
			foreach (Routine routine in routines.ToList()) if (Ready(routine)) Step(routine);
			CallAll("LateUpdate");
			Drawn.Clear();
			CallAll("OnGUI");
			Input.down.Clear();
			Input.up.Clear();
			foreach (UnityEngine.Object obj in Destroyed.ToList()) Remove(obj);
			Destroyed.Clear();
			if (PendingLevel != null) { string level = PendingLevel; PendingLevel = null; LoadLevel(level); }
		}

		/// <summary>Runs frames for that much real time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
		}

		static void Remove(UnityEngine.Object obj)
		{
			obj.destroyed = true;
			if (obj is Component component) { component.gameObject.components.Remove(component); return; }
			GameObject go = (GameObject)obj;
			Scene.Remove(go);
			foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour script in ActiveScripts()) if (script.enabled) Call(script, method);
		}

		static void Call(MonoBehaviour script, string method)
		{
			MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (info != null) Call(script, info, new object[0]);
		}

		/// <summary>A method that returns IEnumerator runs as a coroutine; an error is printed and the
		/// game goes on, as in the engine.</summary>
		internal static void Call(MonoBehaviour script, MethodInfo method, object[] args)
		{
			try
			{
				IEnumerator routine = method.Invoke(script, args) as IEnumerator;
				if (routine != null) StartRoutine(script, routine);
			}
			catch (TargetInvocationException e) { Output(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
		}

		/// <summary>Runs to the first yield at once.</summary>
		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Step(routine);
		}

		static bool Ready(Routine routine)
		{
			if (routine.owner.destroyed) { routines.Remove(routine); return false; }
			WWW www = routine.body.Current as WWW;
			return www != null ? www.Wait(FrameTime) : routine.frame < frameCount && Time.time >= routine.until;
		}

		static void Step(Routine routine)
		{
			bool more;
			try { more = routine.body.MoveNext(); }
			catch (Exception e) { Output(e.GetType().Name + ": " + e.Message); more = false; }
			if (!more) { routines.Remove(routine); return; }
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.until = wait != null ? Time.time + wait.seconds : 0;
			routine.frame = frameCount;
		}
	}
}
