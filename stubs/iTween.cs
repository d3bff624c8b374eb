// Stand-in for the outside iTween script: fadeTo and rotateTo, with the arguments the scripts
// pass (alpha, x, y, time, delay; the transition is always linear). Each tween is a component
// on its target that waits its delay and then moves the value over its time, in game time, so
// queued tweens play in the order of their delays and slow down when the game is paused. A tween
// that begins stops the one of its kind still running on the object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	bool fade, running;

	public static void fadeTo(GameObject target, Hashtable args) { Launch(target, args, true); }
	public static void rotateTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	static void Launch(GameObject target, Hashtable args, bool fade)
	{
		iTween tween = (iTween)target.AddComponent(typeof(iTween));
		tween.args = args;
		tween.fade = fade;
		tween.StartCoroutine(tween.Play());
	}

	float Arg(string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	/// <summary>The alpha of the object's GUITexture, GUIText or text.</summary>
	GUIElement Faded { get { return (GUIElement)GetComponent(typeof(GUIElement)); } }

	IEnumerator Play()
	{
		float delay = Arg("delay", 0), time = Arg("time", fade ? 0 : 1);
		if (delay > 0) yield return new WaitForSeconds(delay);
		float fromAlpha = fade ? Faded.alpha : 0;
		Vector3 from = transform.eulerAngles;
		Vector3 to = new Vector3(Arg("x", from.x), Arg("y", from.y), Arg("z", from.z));
		foreach (iTween other in gameObject.GetComponents(typeof(iTween))) if (other.fade == fade) other.running = false;
		running = true;
		for (float elapsed = 0; elapsed < time && running; elapsed += Time.deltaTime)
		{
			Apply(fromAlpha, from, to, elapsed / time);
			yield return null;
		}
		if (running) Apply(fromAlpha, from, to, 1);
		Destroy(this);
	}

	void Apply(float fromAlpha, Vector3 from, Vector3 to, float t)
	{
		if (fade) Faded.alpha = Mathf.Lerp(fromAlpha, Arg("alpha", fromAlpha), t);
		else transform.eulerAngles = new Vector3(Turn(from.x, to.x, t), Turn(from.y, to.y, t), Turn(from.z, to.z, t));
	}

	/// <summary>The shorter way round.</summary>
	static float Turn(float from, float to, float t)
	{
		float delta = ((to - from) % 360 + 540) % 360 - 180;
		return from + delta * t;
	}
}
