// Stand-in for the engine's object model (UnityEngine: Object, GameObject, Component, Transform,
// MonoBehaviour and the built-in components the scripts reach). Plain holders of what the scripts
// set and read; the frame loop that drives them is StandIn.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>A destroyed object reads as false and as equal to null, as in the engine.</summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.Destroyed.Add(obj); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Clone(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool active = true;

		/// <summary>Joins the loaded level, as an object made by a script does.</summary>
		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Engine.Scene.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }
		public GameObject gameObject { get { return this; } }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}

		/// <summary>Active objects only.</summary>
		public static GameObject Find(string name) { return Engine.Scene.FirstOrDefault(o => o.active && o.name == name); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Scene.Where(o => o.active && o.tag == tag).ToArray(); }

		/// <summary>Calls the method on every script of the object that has it, as the page does and
		/// as the engine delivers a click, a trigger or a hit (OnMouseDown, OnTriggerEnter,
		/// OnCollisionEnter). A value of another type than the method takes is converted; an
		/// IEnumerator method runs as a coroutine.</summary>
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
			{
				System.Reflection.MethodInfo method = script.GetType().GetMethod(methodName);
				if (method == null) continue;
				received = true;
				System.Reflection.ParameterInfo[] parameters = method.GetParameters();
				object[] args = parameters.Length == 0 ? new object[0] : new object[] {
					value == null || parameters[0].ParameterType.IsInstanceOfType(value) ? value
					: Convert.ChangeType(value, parameters[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
				Engine.Call(script, method, args);
			}
			if (!received) Engine.Output("SendMessage " + methodName + " has no receiver!");
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, active = true };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Skip(1))
			{
				Component cc = c.Copy();
				cc.owner = copy;
				copy.components.Add(cc);
			}
			foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Transform transform { get { return owner.transform; } }
		public AudioSource audio { get { return owner.audio; } }
		public Animation animation { get { return owner.animation; } }
		public Camera camera { get { return owner.camera; } }
		public GUIText guiText { get { return owner.guiText; } }
		public GUITexture guiTexture { get { return (GUITexture)owner.GetComponent(typeof(GUITexture)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)owner.GetComponent(typeof(Rigidbody)); } }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			return copy;
		}

		public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }
		public void StartCoroutine_Auto(IEnumerator routine) { Engine.StartRoutine(this, routine); }
		public static void print(object message) { Engine.Output(message == null ? "Null" : message.ToString()); }
	}

	/// <summary>Position and rotation kept local to the parent; world values go through it.</summary>
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>Keeps the local values, so a level is built by parenting, then placing.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		/// <summary>The children.</summary>
		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		/// <summary>In the object's own space.</summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public Vector3 centerOfMass;
		public float mass = 1;
		bool kinematic;
		/// <summary>A kinematic body drops its velocity and is not moved.</summary>
		public bool isKinematic { get { return kinematic; } set { kinematic = value; if (value) velocity = Vector3.zero; } }
		public void AddForce(Vector3 force) { velocity = velocity + force * (Time.fixedDeltaTime / mass); }
		/// <summary>No gravity and no ground in this stand-in: the body moves by its velocity.</summary>
		internal void Step() { if (!kinematic) transform.position = transform.position + velocity * Time.fixedDeltaTime; }
	}

	public class Collider : Component { }
	public struct ContactPoint { public Vector3 point; }
	public class Collision { public ContactPoint[] contacts; }

	public class Camera : Behaviour { }

	public class Animation : Behaviour
	{
		/// <summary>The last clip played.</summary>
		public string playing;
		public void Play(string animation) { playing = animation; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public AudioClip clip;
		/// <summary>How many times Play was called.</summary>
		public int plays;
		public void Play() { plays++; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	/// <summary>What iTween fades: the colour's alpha.</summary>
	public class GUIElement : Behaviour
	{
		public float alpha = 1;
	}

	public class GUIText : GUIElement { public string text = ""; }
	public class GUITexture : GUIElement { public Texture texture; }
	public class TextMesh : GUIElement { public string text = ""; }

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image) { Engine.Drawn.Add((position, image)); }
	}

	public class ExecuteInEditMode : Attribute { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		internal static float frameDelta;
		internal static bool inFixedStep;
		/// <summary>Scaled; inside FixedUpdate it is the fixed step.</summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
	}

	public static class Screen
	{
		public static bool fullScreen;
		public static int width = 960, height = 600;
	}

	public enum KeyCode { Comma, Period }

	/// <summary>Set by the host: axes by name, keys by name (KeyCode.Comma is ",", Period ".").</summary>
	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0; }
		public static bool GetKey(KeyCode key) { return held.Contains(key == KeyCode.Comma ? "," : "."); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetKey(string name, bool pressed)
		{
			if (pressed ? held.Add(name) : held.Remove(name)) (pressed ? down : up).Add(name);
		}
	}

	public static class Application
	{
		/// <summary>Calls a function of the page that holds the player.</summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			Engine.Output("page: " + functionName + "(" + string.Join(", ", args) + ")");
		}

		/// <summary>The level is replaced at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.PendingLevel = name; }
	}
}
