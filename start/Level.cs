// The levels the engine player would load from the scene files, which are not in the
// repository: "preloader" holds the Preloader, "tron" every object the scripts find or are
// given. Art is blank placeholders named after the field that holds them.
using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;

public static class Level
{
	/// <summary>
	/// Stores each level's builder by name. Engine.LoadLevel clears the scene, runs the builder and
	/// only then wakes the active scripts, so every object built here exists before any Awake.
	/// Register must run before the first LoadLevel, which looks the name up.
	/// </summary>
	public static void Register()
	{
		Engine.Levels["preloader"] = () => Add("Preloader", null, typeof(Preloader));
		Engine.Levels["tron"] = BuildTron;
	}

	/// <summary>
	/// The GameObject constructor already adds the object to Engine.Scene and gives it its
	/// Transform, so the listed components follow from position 1, in the order given. Parenting
	/// comes before placing because the parent setter keeps the local values.
	/// </summary>
	static GameObject Add(string name, GameObject parent, params Type[] components)
	{
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		foreach (Type type in components) o.AddComponent(type);
		return o;
	}

	/// <summary>
	/// Sets the position in the parent's space, or in the world for a root object, and returns the
	/// object so the call chains after Add.
	/// </summary>
	static GameObject At(this GameObject o, float x, float y, float z)
	{
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static T Get<T>(this GameObject o) where T : Component { return (T)o.GetComponent(typeof(T)); }

	static void BuildTron()
	{
		MainGame game = Add("MainGO", null, typeof(MainGame)).Get<MainGame>();

		GameObject bike = Add("Bike", null, typeof(Rigidbody), typeof(AudioSource), typeof(BikeController));
		bike.tag = "Player";
		BikeController controller = bike.Get<BikeController>();
		controller.frontWheelSteering = controller.frontWheelDrive = true;
		controller.maxAcceleration = 220; controller.maxMotorSpeed = 60; controller.highSpeed = 60;
		controller.minSteeringAngle = 10; controller.maxSteeringAngle = 40;
		controller.minTorque = 30; controller.maxTorque = 90; controller.motorDrag = 2;
		Add("BikeCollider", bike, typeof(Collider));
		// The wheels sit 3 ahead of and 3 behind the centre, and Wheel divides by this z to turn
		// the car. With a ground speed of 10 and a wheel turned 40 degrees (x about 0.643), the
		// bike turns 10 × 0.643 / 3 / 2 ≈ 1.07 radians a second, roughly 1.2 degrees per fixed
		// step.
		Add("wheelFL", bike, typeof(Wheel)).At(-0.2f, 0, 3); Add("wheelFR", bike, typeof(Wheel)).At(0.2f, 0, 3);
		Add("wheelBL", bike, typeof(Wheel)).At(-0.2f, 0, -3); Add("wheelBR", bike, typeof(Wheel)).At(0.2f, 0, -3);
		// Wire hands any of these objects to a script field whose name matches theirs, ignoring
		// case.
		GameObject cycle = Add("LightCycle", bike);
		Add("bike_sam", cycle, typeof(Animation)); Add("bike_clu", cycle, typeof(Animation));
		Add("bike_flynn", cycle); Add("lightJet", cycle);
		GameObject riders = Add("charHolder", cycle);
		foreach (string avatar in new[] { "char_sam", "char_quorra", "male1", "male2", "female1", "female2" }) Add(avatar, riders);
		game.trail = Add("TronTrail", bike, typeof(TronTrail));
		game.mainBikeHolder = bike.transform;

		// The inner Add makes the look-at target a child of the bike, and CameraOrbit is placed 2
		// up and 8 back in that target's space.
		Add("CameraOrbit", Add("CamMainLookAtTarget", bike), typeof(Camera), typeof(RadialBlur)).At(0, 2, -8);
		Add("firstPersonCamArrow", Add("CameraFirstPerson", bike, typeof(Camera), typeof(RadialBlur)).At(0, 1, 0.5f), typeof(SmoothLookAt));
		GameObject camMain = Add("CameraMain", null, typeof(Camera), typeof(RadialBlur), typeof(SmoothFollow));
		camMain.Get<SmoothFollow>().target = bike.transform;
		Add("mainCamArrow", camMain, typeof(SmoothLookAt)).At(0, 0, 2);
		Add("CameraChase", camMain, typeof(Camera), typeof(RadialBlur));

		Add("RespawnGrid", null); Add("RespawnBridge", null).At(0, 0, 800); Add("RespawnOutlands", null).At(-1500, 0, 0);
		Add("RespawnSafehouse", null).At(1200, 0, 600); Add("RespawnArena", null).At(600, 0, -900);
		Add("RespawnCanyonBack", null).At(-1500, 0, -600); Add("RespawnEndOfLineClub", null).At(400, 0, 300);

		Add("blackCover", null, typeof(GUITexture));
		Add("messageGUI", null, typeof(TextMesh), typeof(AudioSource));
		GameObject orbPanel = Add("OrbMessageHolder", null).At(-1, 0, 0);
		game.orbText = Add("OrbMessageText", orbPanel, typeof(GUIText)).Get<GUIText>();
		Add("dykTitle", orbPanel, typeof(GUIText)); Add("dykOKbutton", orbPanel, typeof(GUIText), typeof(ButtonDYKClose));
		GameObject smallPanel = Add("orbMessageHolderSmall", null).At(-1, 0, 0);
		Add("orbTextSmall", smallPanel, typeof(GUIText)); Add("yourEnergyHasTitle", smallPanel, typeof(GUIText));
		GameObject confirm = Add("confirmMessageHolder", null).At(-1, 0, 0);
		Add("confirmMessageText", confirm, typeof(GUIText));
		Add("confirmCancel", confirm, typeof(GUIText), typeof(ButtonCancelConfirm));
		Add("confirmOK", confirm, typeof(GUIText), typeof(ButtonCloseConfirmBackToFlash));
		GameObject help = Add("HelpScreen", null, typeof(GUITexture));
		game.helpScreenTexture = help.Get<GUITexture>();
		Add("ButtonHelpClose", help, typeof(ButtonHelpClose));
		// This also deactivates the close button. LoadLevel wakes only the scripts of active
		// objects, and GameObject.Find skips inactive ones.
		help.SetActiveRecursively(false);
		foreach (Type button in new[] { typeof(ButtonHelp), typeof(ButtonBack), typeof(ButtonFullScreen), typeof(ButtonVol) }) Add(button.Name, null, button);

		// Makes Orb50, Orb120 and Orb600 along z, each with its own orbHolder and rings. The
		// holders share a name, so a search by that name gives the first one, which is Orb50's.
		foreach (int z in new[] { 50, 120, 600 })
		{
			GameObject orb = Add("Orb" + z, null, typeof(AudioSource), typeof(OrbController)).At(0, 0, z);
			orb.tag = "Orb";
			GameObject holder = Add("orbHolder", orb);
			Add("ring1", holder); Add("ring2", holder); Add("ring3", holder);
		}
		GameObject.Find("Orb120").Get<OrbController>().isDYK = true;
		Add("Boundary", null, typeof(Collider)).At(0, 0, 2000);
		Add("Wall", null, typeof(Collider)).At(0, 0, 10);
		GameObject sparks = Add("Sparks", null, typeof(AudioSource), typeof(SparksController));
		GameObject waypoint = Add("Waypoint", null, typeof(WaypointController)).At(400, 0, 280);
		waypoint.Get<WaypointController>().locationName = "endOfLineClub";
		waypoint.Get<WaypointController>().waypointName = "END OF LINE CLUB";
		Add("waypointText", waypoint, typeof(TextMesh));

		Radar radar = Add("Radar", null, typeof(Radar)).Get<Radar>();
		radar.centerObject = bike.transform;
		radar.radarLocation = Radar.radarLocationValues.custom;
		radar.mapCenterCustom = new Vector2(850, 423);
		radar.mapScale = 0.05f;
		Add("PortalNear", null, typeof(EnemyAI)).At(0, 0, 300).tag = "Portal";
		Add("PortalFar", null, typeof(EnemyAI)).At(700, 0, 0).tag = "Portal";

		Add("LogoHolder", null, typeof(GUITexture), typeof(LogoHolderController)).Get<GUITexture>().texture = new Texture2D(1, 1, TextureFormat.RGB24, false) { name = "logo" };
		Add("Billboard", null, typeof(CameraBillboard)).At(20, 0, 20);
		Add("OutlandsCheck", null, typeof(OutlandsCheckController)).At(-1000, 0, 0);
		Add("gridTop", null).active = false;
		Add("Pillar", null, typeof(PillarController)).At(30, 0, 30);
		Add("Spinner", null, typeof(SimpleRotate));

		// Wiring waits until the whole level exists so that lookups by name can reach objects
		// built later. The scripts are copied to a list first because Wire may create objects, and
		// those join Engine.Scene while it is being read.
		foreach (MonoBehaviour script in Engine.Scene.SelectMany(o => o.GetComponents(typeof(MonoBehaviour))).OfType<MonoBehaviour>().ToList())
			if (script.GetType().Assembly == typeof(MainGame).Assembly) Wire(script);
		// Fields already wired to Sparks keep the object, but Find and the frame loop no longer
		// see it. Instantiate of it gives a copy that does join the scene.
		Engine.Scene.Remove(sparks);
	}

	/// <summary>
	/// Fills each public field of a game script that the level left empty, as the inspector
	/// would: art with a placeholder named after the field, an object or engine component with
	/// the object of that name (its own children first, then the level), made if the level has
	/// none. Fields holding scripts are left to the scripts that set them.
	/// </summary>
	static void Wire(MonoBehaviour script)
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			// GetValue returns object, so this is a reference test: a field holding a destroyed
			// object counts as set.
			if (field.GetValue(script) != null) continue;
			// The type must match exactly, so a field declared as Texture2D is skipped. These
			// three types are made with their parameterless constructors, so a Texture comes out
			// 0x0.
			if (type == typeof(Texture) || type == typeof(Material) || type == typeof(AudioClip))
			{
				UnityEngine.Object art = (UnityEngine.Object)Activator.CreateInstance(type);
				art.name = field.Name;
				field.SetValue(script, art);
			}
			else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !typeof(MonoBehaviour).IsAssignableFrom(type))
			{
				// The && binds before the ||, so this branch takes GameObject fields and engine
				// components that are not scripts. A field named radar finds the object Radar.
				Func<GameObject, bool> named = o => string.Equals(o.name, field.Name, StringComparison.OrdinalIgnoreCase);
				// Looks through the script's own descendants depth-first, then the whole scene in
				// build order, inactive objects included. If both fail, a new empty root object is
				// used.
				GameObject o = Below(script.transform).FirstOrDefault(named) ?? Engine.Scene.FirstOrDefault(named) ?? new GameObject(field.Name);
				// Uses the object's existing component of that type, or adds one.
				field.SetValue(script, type == typeof(GameObject) ? o : (object)(o.GetComponent(type) ?? o.AddComponent(type)));
			}
		}
	}

	static System.Collections.Generic.IEnumerable<GameObject> Below(Transform t)
	{
		return t.Cast<Transform>().SelectMany(c => new[] { c.gameObject }.Concat(Below(c)));
	}
}
