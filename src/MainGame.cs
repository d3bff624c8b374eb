/*
 * Runs a riding game inside a web page. The host page drives it by calling public methods that
 * take System.Object: ChangeLocation, ChangeDestination, ChangeBike, ChangeAvatar,
 * ChangeAvatarColor, the Upgrade methods, InitUnity and KillUnity. It answers through
 * Application.ExternalCall with "unityLoadComplete", "addPoints" and "backToFlash". Main fills
 * camArr and respawnArr by looking up scene objects by name, and location strings are turned into
 * indices into respawnArr that SetRespawnPoint and SetNextLocationPoint read. ChangeConfigPath
 * downloads an XML file that replaces the loc_ strings and fills dykArr, while Update polls keys
 * and ramps the boost blur. Pausing only scales Time.timeScale down, so coroutines still advance,
 * just more slowly in real time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[System.Serializable]
public class MainGame : MonoBehaviour
{
	/// <summary>
	/// Update raises this toward targetPoints by 10 per frame while countingPoints is set.
	/// </summary>
	public float points = 0;
	public GameObject bike;
	public Transform mainBikeHolder;
	public GameObject blackCover;
	public GameObject mainCamArrow;
	public GameObject firstPersonCamArrow;
	public GUIText confirmMessageText;
	public GUIText pointsDisplay;
	public GUIText messageGUIText;
	public TextMesh messageGUI;
	public GUIText nextLocationGUI;
	public GameObject gridHolder;
	public GameObject cityHolder; 
	public GameObject orbMessageHolder; 
	public GUIText orbText;
	public GameObject orbMessageHolderSmall;
	public GUIText orbTextSmall;
	public GameObject confirmMessageHolder; 
	public GUIText dykTitle;
	public GUIText dykOKbutton;
	public GUIText yourEnergyHasTitle;
	public GUIText confirmCancel;
	public GUIText confirmOK;
	public GUIText orbCountTitle;
	public GUIText testDisplay;
	public GameObject gameArenaHolder;
	public GameObject bridgeHolder;
	public GameObject outlandsHolder;
	public GameObject consoleHolder;
	public GameObject bike_sam;
	public GameObject bike_clu;
	public GameObject bike_flynn;
	public GameObject charHolder;
	/// <summary>
	/// Static, so it holds one value shared by every instance. PauseGame, UnPauseGame and InitUnity
	/// write it.
	/// </summary>
	public static bool gameIsPaused = false;
	/// <summary>
	/// The rider that is shown. ChangeAvatar sets it, and ChangeAvatarColor compares it by
	/// reference to decide which material to retexture. It stays null until the first ChangeAvatar.
	/// </summary>
	private GameObject activeChar;
	public GameObject char_sam;
	public GameObject char_quorra;
	public GameObject female1;
	public GameObject female2;
	public GameObject male1;
	public GameObject male2;
	/// <summary>
	/// Each material below has four textures keyed by the color names blueLight, blueDark,
	/// orangeLight and orangeDark. ChangeAvatarColor swaps them in, and uses the white_ variants
	/// for sam and quorra only, and only when whiteSuitIsUnlocked is set.
	/// </summary>
	public Material avatar_sam_mainMaterial;
	public Texture avatar_color_sam_blueLight;
	public Texture avatar_color_sam_blueDark;
	public Texture avatar_color_sam_orangeLight;
	public Texture avatar_color_sam_orangeDark;
	public Texture avatar_color_sam_white_blueLight;
	public Texture avatar_color_sam_white_blueDark;
	public Texture avatar_color_sam_white_orangeLight;
	public Texture avatar_color_sam_white_orangeDark;
	public Material avatar_quorra_mainMaterial;
	public Texture avatar_color_quorra_blueLight;
	public Texture avatar_color_quorra_blueDark;
	public Texture avatar_color_quorra_orangeLight;
	public Texture avatar_color_quorra_orangeDark;
	public Texture avatar_color_quorra_white_blueLight;
	public Texture avatar_color_quorra_white_blueDark;
	public Texture avatar_color_quorra_white_orangeLight;
	public Texture avatar_color_quorra_white_orangeDark;
	public Material quorra_disc;
	public Texture disc_color_quorra_blueLight;
	public Texture disc_color_quorra_blueDark;
	public Texture disc_color_quorra_orangeLight;
	public Texture disc_color_quorra_orangeDark;
	public Material sam_disc;
	public Texture disc_color_sam_blueLight;
	public Texture disc_color_sam_blueDark;
	public Texture disc_color_sam_orangeLight;
	public Texture disc_color_sam_orangeDark;
	/// <summary>
	/// When the white suit is unlocked, both sam_disc and quorra_disc share these textures.
	/// </summary>
	public Texture disc_white_blueLight;
	public Texture disc_white_blueDark;
	public Texture disc_white_orangeLight;
	public Texture disc_white_orangeDark;
	public Material bike_clu_mainMaterial; 
	public Texture bike_clu_blueLight;
	public Texture bike_clu_blueDark;
	public Texture bike_clu_orangeLight;
	public Texture bike_clu_orangeDark;	
	public Material bike_sam_mainMaterial;
	public Texture bike_sam_blueLight;
	public Texture bike_sam_blueDark;
	public Texture bike_sam_orangeLight;
	public Texture bike_sam_orangeDark;
	public Material bike_flynn_mainMaterial;
	public Texture bike_flynn_blueLight;
	public Texture bike_flynn_blueDark;
	public Texture bike_flynn_orangeLight;
	public Texture bike_flynn_orangeDark;
	public Material avatar_female1_mainMaterial; 
	public Texture avatar_color_female1_blueLight;
	public Texture avatar_color_female1_blueDark;
	public Texture avatar_color_female1_orangeLight;
	public Texture avatar_color_female1_orangeDark;	
	public Material avatar_female2_mainMaterial;
	public Texture avatar_color_female2_blueLight;
	public Texture avatar_color_female2_blueDark;
	public Texture avatar_color_female2_orangeLight;
	public Texture avatar_color_female2_orangeDark;
	public Material avatar_male1_mainMaterial;
	public Texture avatar_color_male1_blueLight;
	public Texture avatar_color_male1_blueDark;
	public Texture avatar_color_male1_orangeLight;
	public Texture avatar_color_male1_orangeDark;
	public Material avatar_male2_mainMaterial;
	public Texture avatar_color_male2_blueLight;
	public Texture avatar_color_male2_blueDark;
	public Texture avatar_color_male2_orangeLight;
	public Texture avatar_color_male2_orangeDark;
	/// <summary>
	/// The fourth vehicle choice. ChangeBike("lightJet") turns gravity off on mainBikeHolder and
	/// pulls the camera back.
	/// </summary>
	public GameObject lightJet; 
	/// <summary>
	/// ChangeAvatarColor retextures this for every color, whichever vehicle is active.
	/// </summary>
	public Material trailOpeningMaterial;
	public Texture trail_blueLight;
	public Texture trail_blueDark;
	public Texture trail_orangeLight;
	public Texture trail_orangeDark;
	/// <summary>
	/// SetRespawnPoint switches its TronTrail height and local offset between the jet values and
	/// the bike values.
	/// </summary>
	public GameObject trail;
	/// <summary>
	/// Static. ChangeBike sets it, and SetRespawnPoint, Respawn and the camera code in Update read
	/// it to lift the vehicle to defaultLightJetY and to use a follow distance of 6 instead of 4.
	/// </summary>
	public static bool isOnLightJet = false; 
		
	public GUITexture helpScreenTexture;
	/// <summary>
	/// Guard that makes the open and close brake animations play once per state change, not on
	/// every key event.
	/// </summary>
	private bool brakesAreOpen = false;


	/// <summary>
	/// ChangeConfigPath sets this before it starts ParseXMLData, which reads it.
	/// </summary>
	private string URL_xml = string.Empty; 
	/// <summary>
	/// Stays true until an XML download parses. Until then ChangeDestination only records the
	/// index, because ParseXMLData ends by calling SetNextLocationPoint with the localized names.
	/// </summary>
	private bool firstRun = true;
	private Camera activeCam; 
	/// <summary>
	/// Index into camArr, in Main's order: 0 main, 1 chase, 2 orbit, 3 first person. Key 1 cycles
	/// it.
	/// </summary>
	private int activeCamNum = 0; 
	/// <summary>
	/// Filled in Main, before Start calls ShowCam: HideAllCams, ShowCam, SpeedBoost and Update
	/// index it.
	/// </summary>
	private UnityScript.Lang.Array camArr;
	/// <summary>
	/// Key 1 turns this back to yaw 356 on camera 0, and Update spins it while camera 2 is active.
	/// </summary>
	private GameObject camMainLookAtTarget; 
	/// <summary>
	/// Held as a plain object, so its fields "newDistance", "height" and "heightDamping" are set
	/// late-bound by name through RuntimeServices.
	/// </summary>
	private object camMainFollowScript;
	private GameObject respawn_bridge;
	private GameObject respawn_outlands;
	private GameObject respawn_outlandsBack;
	private GameObject respawn_arena;
	private GameObject respawn_gridrocks;
	/// <summary>
	/// Starts at 5, which is the canyon-back entry in respawnArr.
	/// </summary>
	private int activeRespawnPointNum = 5; 
	/// <summary>
	/// Starts at 7, which is the end of line club entry in respawnArr.
	/// </summary>
	private int activeNextLocationPointNum = 7;
	/// <summary>
	/// The last location string from ChangeLocation or BackToFlash. JumpOutOfUnity passes it to the
	/// host.
	/// </summary>
	private string activeLocationName; 
	/// <summary>
	/// Only SetRespawnPoint assigns this, so SetRespawnPoint must run before Respawn can move the
	/// bike.
	/// </summary>
	private GameObject activeRespawnPoint; 
	private GameObject activeNextLocationPoint; 
	/// <summary>
	/// Filled in Main with an entry at each index SetRespawnPoint and SetNextLocationPoint read:
	/// 0 grid, 1 bridge, 2 outlands, 3 safehouse, 4 game arena, 5 canyon back, 6 bridge again,
	/// 7 end of line club, as mapped by ChangeLocation and SetNextLocationPoint.
	/// </summary>
	private UnityScript.Lang.Array respawnArr = new UnityScript.Lang.Array();  
	private bool countingPoints = false; 
	private int targetPoints = 0; 
	/// <summary>
	/// Counted once in Start from the objects tagged "Orb".
	/// </summary>
	private int totalOrbCount = 0;
	/// <summary>
	/// ShowDYK, ShowOrbCollector and CollectedOrb each add one. When there are no tips, ShowDYK
	/// hands off to ShowOrbCollector, so one call still counts exactly one orb.
	/// </summary>
	private int collectOrbCount = 0; 
	private GameObject activeBike;
	private int activeDYKnum = 0; 
	/// <summary>
	/// Static. Start creates it and ParseXMLData appends to it. ShowDYK indexes it by the tip
	/// number it is given.
	/// </summary>
	public static UnityScript.Lang.Array dykArr;
	/// <summary>
	/// Blocks a second BackToFlash prompt until JumpOutOfUnity or CancelConfirm clear it after
	/// their 5-second wait.
	/// </summary>
	private bool alertIsUp = false; 
	/// <summary>
	/// Makes the "backToFlash" call go out only once. Every host call that changes avatar, bike,
	/// color, location or destination re-arms it, as InitUnity does.
	/// </summary>
	private bool calledBackToFlash = false;
	/// <summary>
	/// The last color key. ChangeAvatar and ChangeBike reapply it, so a new rider or vehicle picks
	/// up the current color.
	/// </summary>
	private string activeColor;
	/// <summary>
	/// Set while the exit confirmation is on screen. Enter or Return then leaves through
	/// JumpOutOfUnity.
	/// </summary>
	private bool confirmingJumpOutOfUnity = false;
	/// <summary>
	/// isBoostingUp and isBoostingDown drive the blur ramp in Update. hasBoosted lets a second
	/// boost press end a running boost.
	/// </summary>
	private bool isBoostingUp = false;
	private bool isBoostingDown = false;
	private bool hasBoosted = 	false;
	/// <summary>
	/// Set only by the Upgrade methods, from the host's string argument.
	/// </summary>
	private bool whiteSuitIsUnlocked = false;
	private bool airBrakesIsUnlocked = false;
	private bool speedBoostIsUnlocked = false; 
	/// <summary>
	/// ShowBoundaryWarning checks this after each of its 2-second waits. If it is cleared before
	/// the third check, the warning stops short of Respawn.
	/// </summary>
	private bool boundaryWarningIsUp = false;
	
	
	//language params 
	private string loc_initializing = "INITIALIZING"; 
	private string loc_getToThe = "GET TO THE"; 
	private string loc_yourEnergy = "Your energy has increased by"; 
	private string loc_units = "units"; 
	private string loc_didYouKnow = "DID YOU KNOW?"; 
	private string loc_explore = "EXPLORE THE";
	private string loc_sector = "SECTOR";
	private string loc_orbs = "ORBS";
	private string loc_cancel = "CANCEL";
	private string loc_ok = "OK";
	private string loc_bridge = "BRIDGE";
	private string loc_endOfLineClub = "END OF THE LINE CLUB";
	private string loc_outlands = "OUTLANDS"; 
	private string loc_gameArena = "GAME ARENA"; 
	private string loc_safeHouse = "SAFEHOUSE";
	private string loc_grid = "GRID";
	//language params
	
	private string infoScreenPathURL;
	/// <summary>
	/// Keeps boundary warning coroutines from overlapping. Only the first call runs until it
	/// finishes.
	/// </summary>
	private bool showingBoundaryWarning = false; 
	/// <summary>
	/// The height, in world units, that SetRespawnPoint and Respawn put the jet at.
	/// </summary>
	private int defaultLightJetY = 40; 
	
	/// <summary>
	/// Builds the Hashtable iTween expects from alternating keys and values. A trailing key without
	/// a value is dropped, so ("alpha", 1, "time") yields one entry. A repeated key makes
	/// Hashtable.Add throw.
	/// </summary>
	private static Hashtable TweenArgs(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table.Add(args[i], args[i + 1]);
		return table;
	}
	
	/// <summary>
	/// Walks the parsed XML by applying each path item as an index through
	/// RuntimeServices.GetSlice, so alternating list positions and child names work. For example,
	/// node["config"] then 0, "ui", 0, "ok", 0, "_text" reads the text of the first ok element.
	/// </summary>
	private static object XmlValue(object start, params object[] path)
	{
		object current = start;
		foreach (object key in path)
			current = RuntimeServices.GetSlice(current, string.Empty, new object[] { key });
		return current;
	}
	
	/// <summary>
	/// Vector3 is a struct, so the position is copied, changed and written back. GUI holders use
	/// viewport units, so -1 puts a panel left of the screen while 0 and 0.5 put it on screen.
	/// </summary>
	private static void SetPositionX(GameObject holder, float x)
	{
		Vector3 pos = holder.transform.position;
		pos.x = x;
		holder.transform.position = pos;
	}
	
	/// <summary>
	/// The cover is activated first, so the tween toward alpha 1 is actually drawn.
	/// </summary>
	public void FadeOut(float time)
	{
		if(blackCover)
		{
			blackCover.gameObject.active = true;
			iTween.fadeTo(blackCover, TweenArgs("alpha", 1, "time", time, "transition", "linear"));
		}
	}
	
	/// <summary>
	/// Resets the message texts and hides both arrows until SetNextLocationPoint shows them. It
	/// then tells the host it has loaded, counts orbs, fades in and enables camera 0. ShowCam
	/// depends on camArr already being filled.
	/// </summary>
	public void Start ()
	{
		dykArr = new UnityScript.Lang.Array();
		messageGUI.text = string.Empty; 
		nextLocationGUI.text = string.Empty; 
		mainCamArrow.gameObject.SetActiveRecursively(false); 
		firstPersonCamArrow.gameObject.SetActiveRecursively(false); 
		Application.ExternalCall("unityLoadComplete", "loaded");
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Orb");
		totalOrbCount = objs.Length;
		pointsDisplay.text = collectOrbCount + "/" + totalOrbCount;
		StartCoroutine(FadeIn(1));
		ShowCam(activeCamNum);
		AudioListener.volume = 1;
	}
	
	/// <summary>
	/// Undoes KillUnity for the holders, the arrow, audio and time scale. The bikes and characters
	/// that KillUnity hid stay hidden until ChangeBike and ChangeAvatar turn them back on.
	/// </summary>
	public void InitUnity(System.Object volLevel)
	{	
		calledBackToFlash = false;
		
		StartCoroutine(FadeIn(1));
		AudioListener.volume = 1;
		orbMessageHolder.gameObject.SetActiveRecursively(true);
		gridHolder.gameObject.SetActiveRecursively(true);
		cityHolder.gameObject.SetActiveRecursively(true);
		gameArenaHolder.gameObject.SetActiveRecursively(true);
		outlandsHolder.gameObject.SetActiveRecursively(true);
		bridgeHolder.gameObject.SetActiveRecursively(true);
		mainCamArrow.gameObject.SetActiveRecursively(true); 
		consoleHolder.gameObject.SetActiveRecursively(true); 
		gameIsPaused = false;
		bike.audio.enabled = true;
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Hides the world and mutes it. The time scale is set to 0.1 instead of 0, so coroutines keep
	/// running at a tenth of their speed.
	/// </summary>
	public void KillUnity(System.Object kill)
	{
		FadeOut(1);
		AudioListener.volume = 0;
		orbMessageHolder.gameObject.SetActiveRecursively(false);
		gridHolder.gameObject.SetActiveRecursively(false);
		cityHolder.gameObject.SetActiveRecursively(false);
		gameArenaHolder.gameObject.SetActiveRecursively(false);
		outlandsHolder.gameObject.SetActiveRecursively(false);
		bridgeHolder.gameObject.SetActiveRecursively(false);
		mainCamArrow.gameObject.SetActiveRecursively(false); 
		bike_sam.gameObject.SetActiveRecursively(false);
		bike_clu.gameObject.SetActiveRecursively(false);
		bike_flynn.gameObject.SetActiveRecursively(false);
		lightJet.gameObject.SetActiveRecursively(false);
		char_quorra.gameObject.SetActiveRecursively(false);
		char_sam.gameObject.SetActiveRecursively(false); 
		female1.gameObject.SetActiveRecursively(false); 
		female2.gameObject.SetActiveRecursively(false); 
		male1.gameObject.SetActiveRecursively(false); 
		male2.gameObject.SetActiveRecursively(false); 
		consoleHolder.gameObject.SetActiveRecursively(false); 
		bike.audio.enabled = false;
		Time.timeScale = 0.1f;
	}
	
	/// <summary>
	/// Both info-image entry points store the URL and reload the same help texture.
	/// </summary>
	public void InfoImgPathLightCycle(System.Object url)
	{
		infoScreenPathURL = (string)url;
		
		StartCoroutine(ChangeHelpScreenImg());
	}
	
	public void InfoImgPathLightJet(System.Object url)
	{
		infoScreenPathURL = (string)url;
		
		StartCoroutine(ChangeHelpScreenImg());
	}
	
	/// <summary>
	/// Puts a fresh 1024x1024 RGB24 texture on the help screen right away, then waits for the
	/// download and loads the image bytes into that texture.
	/// </summary>
	public IEnumerator ChangeHelpScreenImg() {
		helpScreenTexture.texture = new Texture2D(1024,1024, TextureFormat.RGB24, false);
		WWW www = new WWW(infoScreenPathURL);
		yield return www;
		www.LoadImageIntoTexture((Texture2D)helpScreenTexture.texture);
	}
	
	public void ChangeMediaRoot(System.Object url)
	{
		
	}
	
	/// <summary>
	/// The URL has to be stored before the coroutine starts, because ParseXMLData reads URL_xml on
	/// its first line.
	/// </summary>
	public void ChangeConfigPath(System.Object url)
	{
		URL_xml = (string)url;
		StartCoroutine(ParseXMLData());
	}
	
	
	/// <summary>
	/// Maps a destination name to a respawnArr index. An unknown name leaves the previous index in
	/// place.
	/// </summary>
	public void ChangeDestination(System.Object loc)
	{ 		
		string locStr = loc.ToString();
		calledBackToFlash = false;
		switch (locStr)
		{
		case "bridge":
			activeNextLocationPointNum = 1; 
			break; 
		case "endOfLineClub":
			activeNextLocationPointNum = 7; 
			break; 
		case "outlands":
			activeNextLocationPointNum = 2; 
			break; 
		case "gameArena":
			activeNextLocationPointNum = 4; 
			break; 
		case "safehouse":
			activeNextLocationPointNum = 3; 
			break; 
		case "grid":
			activeNextLocationPointNum = 0; 
			break; 
		}

		// Before the first XML parse, only the index is kept, and ParseXMLData shows it later.
		if(firstRun != true)
			SetNextLocationPoint(); 
	}
	
	/// <summary>
	/// Maps a location name to a respawnArr index and moves the vehicle there. An unknown name
	/// keeps the old index but still records the name and repositions the vehicle.
	/// </summary>
	public void ChangeLocation(System.Object loc)
	{
		
		string locStr = loc.ToString();
		calledBackToFlash = false;
		switch (locStr)
		{
		case "bridge":
			activeRespawnPointNum = 1; 
			break; 
		case "endOfLineClub":
			activeRespawnPointNum = 7; 
			break; 
		case "outlands":
			activeRespawnPointNum = 2; 
			break; 
		case "gameArena":
			activeRespawnPointNum = 4; 
			break; 
		case "safehouse":
			activeRespawnPointNum = 3; 
			break; 
		case "canyonBack":
			activeRespawnPointNum = 5; 
			break; 
		case "grid":
			activeRespawnPointNum = 0; 
			break; 
		} 
		
		// This cast needs loc to be a string and throws for any other type, even though the switch
		// above uses ToString.
		activeLocationName = (string)loc; 
		SetRespawnPoint(); 
	}
	
	/// <summary>
	/// Leaves full screen, mutes, and sends the host the current location once. The 5-second wait
	/// is scaled time, and it keeps alertIsUp set so a new prompt cannot open right away.
	/// </summary>
	public IEnumerator JumpOutOfUnity()
	{
		Screen.fullScreen = false;
		confirmingJumpOutOfUnity = false; 
		AudioListener.volume = 0;
		if(calledBackToFlash != true)
		{
			calledBackToFlash = true;
			Application.ExternalCall("backToFlash", activeLocationName);
		}
		yield return new WaitForSeconds(5); 
		alertIsUp = false;
	}
	
	/// <summary>
	/// Closes the prompt and resumes play. Like JumpOutOfUnity, it holds alertIsUp for 5 seconds
	/// before allowing another prompt.
	/// </summary>
	public IEnumerator CancelConfirm()
	{
		confirmingJumpOutOfUnity = false; 
		UnPauseGame();
		yield return new WaitForSeconds(5);	
		alertIsUp = false;
	}
	
	/// <summary>
	/// Pauses the game and shows the exit confirmation. "backButton" reuses the current location,
	/// and any other value becomes the new location. For "bridge", the text is "EXPLORE
	/// THE\nBRIDGE\nSECTOR?" with the default strings. An unknown name leaves message null, which
	/// concatenates as an empty middle line.
	/// </summary>
	public void BackToFlash(System.Object loc)
	{
		if(alertIsUp != true)
		{
			alertIsUp = true; 
			confirmingJumpOutOfUnity = true; 
			PauseGame();
		
			if("backButton".Equals(loc))
				loc = activeLocationName;
			else
				activeLocationName = (string)loc; 
			
			confirmCancel.text = loc_cancel;
			confirmOK.text = loc_ok;
			// Slides the confirmation panel onto the screen.
			SetPositionX(confirmMessageHolder, 0); 
		
			string message = null;
			switch (loc as string)
			{
			case "bridge":
				message = loc_bridge; 
				break; 
			case "endOfLineClub":
				message = loc_endOfLineClub; 
				break; 
			case "outlands":
				message = loc_outlands; 
				break; 
			case "gameArena":
				message = loc_gameArena; 
				break; 
			case "safehouse":
				message = loc_safeHouse; 
				break; 
			case "grid":
				message = loc_grid; 
				break; 
			} 

			confirmMessageText.text = loc_explore + "\n" + message + "\n" + loc_sector + "?"; 
		}
	}
	
	/// <summary>
	/// Hides all six riders, then shows the chosen one. For an unknown name, activeChar keeps its
	/// previous object, which now stays hidden.
	/// </summary>
	public void ChangeAvatar(System.Object avatar)
	{		
		calledBackToFlash = false; 
		male1.gameObject.SetActiveRecursively(false); 
		male2.gameObject.SetActiveRecursively(false); 
		female1.gameObject.SetActiveRecursively(false); 
		female2.gameObject.SetActiveRecursively(false);
		char_quorra.gameObject.SetActiveRecursively(false);
		char_sam.gameObject.SetActiveRecursively(false);
		switch (avatar as string)
		{
		case "sam":
			activeChar = char_sam; 
			char_sam.gameObject.SetActiveRecursively(true); 
			break; 
		case "quorra":
			activeChar = char_quorra; 
			char_quorra.gameObject.SetActiveRecursively(true);
			break;
		case "male1":
			activeChar = male1;
			male1.gameObject.SetActiveRecursively(true); 
			break; 
		case "male2":
			activeChar = male2; 
			male2.gameObject.SetActiveRecursively(true); 
			break;
		case "female1":
			activeChar = female1; 
			female1.gameObject.SetActiveRecursively(true); 
			break; 
		case "female2":
			activeChar = female2; 
			female2.gameObject.SetActiveRecursively(true); 
			break; 
		} 
		// Before any color call activeColor is null, so none of the switches in ChangeAvatarColor
		// match and no texture changes.
		ChangeAvatarColor(activeColor);
	}
	
	/// <summary>
	/// Resets the rig to bike settings first, then applies the chosen vehicle, so switching from
	/// the jet back to a bike restores gravity, tilt and camera values.
	/// </summary>
	public IEnumerator ChangeBike(System.Object bike)
	{		
		calledBackToFlash = false; 
		isOnLightJet = false; 
		lightJet.gameObject.SetActiveRecursively(false);
		mainBikeHolder.rigidbody.useGravity = true;
		// Bikes use follow distance 4 and height damping 6.5. The jet case below changes these to
		// 6 and 3.5.
		RuntimeServices.SetProperty(camMainFollowScript, "newDistance", 4);
		RuntimeServices.SetProperty(camMainFollowScript, "heightDamping", 6.5f);
		iTween.rotateTo(charHolder, TweenArgs("x", 0));
		// The body is kept kinematic across a short wait, which holds it out of the physics
		// simulation while the vehicles are swapped.
		mainBikeHolder.rigidbody.isKinematic = true;
		yield return new WaitForSeconds(0.01f);
			
		mainBikeHolder.rigidbody.isKinematic = false;

		switch (bike as string)
		{
		case "sam":
			bike_sam.gameObject.SetActiveRecursively(true); 
			bike_clu.gameObject.SetActiveRecursively(false);
			bike_flynn.gameObject.SetActiveRecursively(false);
			lightJet.gameObject.SetActiveRecursively(false);
			activeBike = bike_sam; 
			pointsDisplay.text = collectOrbCount + "/" + totalOrbCount;
			break; 
		case "clu":
			bike_clu.gameObject.SetActiveRecursively(true); 
			bike_sam.gameObject.SetActiveRecursively(false);
			bike_flynn.gameObject.SetActiveRecursively(false);
			lightJet.gameObject.SetActiveRecursively(false);
			activeBike = bike_clu;
			pointsDisplay.text = collectOrbCount + "/" + totalOrbCount;
			break;
		case "flynn":
			bike_clu.gameObject.SetActiveRecursively(false);
			bike_sam.gameObject.SetActiveRecursively(false);
			bike_flynn.gameObject.SetActiveRecursively(true);
			lightJet.gameObject.SetActiveRecursively(false);
			activeBike = bike_flynn;
			pointsDisplay.text = collectOrbCount + "/" + totalOrbCount;
			break;
		case "lightJet":
			isOnLightJet = true; 
			activeBike = lightJet;
			bike_clu.gameObject.SetActiveRecursively(false);
			bike_sam.gameObject.SetActiveRecursively(false);
			bike_flynn.gameObject.SetActiveRecursively(false);
			lightJet.gameObject.SetActiveRecursively(true);
			// Tilts the rider holder 13 degrees to sit in the jet. The reset above turns it back
			// to 0.
			iTween.rotateTo(charHolder, TweenArgs("x", -13));
			RuntimeServices.SetProperty(camMainFollowScript, "newDistance", 6);
			RuntimeServices.SetProperty(camMainFollowScript, "heightDamping", 3.5f);
			mainBikeHolder.rigidbody.useGravity = false;
			pointsDisplay.text = collectOrbCount + "/" + totalOrbCount;
			break;
		}
		
		// Shows the rider again, since the flynn bike may have hidden it. ChangeAvatarColor then
		// hides the rider once more if flynn is the active bike.
		if(activeChar)
			activeChar.gameObject.SetActiveRecursively(true); 
		ChangeAvatarColor(activeColor);
		// Changing vehicle also moves it to the current respawn point and sets the trail for jet
		// or bike.
		SetRespawnPoint(); 
	}
	
	/// <summary>
	/// Retextures the rider and its disc, then the active bike, then the trail, all from one color
	/// key. col must be a string or the cast throws. An unknown key changes nothing. The light jet
	/// has no bike material here, so only its trail changes.
	/// </summary>
	public void ChangeAvatarColor(System.Object col)
	{
		calledBackToFlash = false; 
		activeColor = (string)col; 
		// Only sam and quorra have white-suit textures and a disc.
		if(activeChar == char_sam)
		{
			if(whiteSuitIsUnlocked)
			{
				switch (activeColor)
				{
				case "blueLight":
					avatar_sam_mainMaterial.mainTexture = avatar_color_sam_white_blueLight; 
					sam_disc.mainTexture = disc_white_blueLight;
					break; 
				case "blueDark":
					avatar_sam_mainMaterial.mainTexture = avatar_color_sam_white_blueDark; 
					sam_disc.mainTexture = disc_white_blueDark;
					break;
				case "orangeLight":
					avatar_sam_mainMaterial.mainTexture = avatar_color_sam_white_orangeLight; 
					sam_disc.mainTexture = disc_white_orangeLight;
					break; 
				case "orangeDark":
					avatar_sam_mainMaterial.mainTexture = avatar_color_sam_white_orangeDark; 
					sam_disc.mainTexture = disc_white_orangeDark;
					break;
				} 
			}
			else
			{
				switch (activeColor)
				{
				case "blueLight":
					avatar_sam_mainMaterial.mainTexture = avatar_color_sam_blueLight; 
					sam_disc.mainTexture = disc_color_sam_blueLight;
					break; 
				case "blueDark":
					avatar_sam_mainMaterial.mainTexture = avatar_color_sam_blueDark; 
					sam_disc.mainTexture = disc_color_sam_blueDark;
					break;
				case "orangeLight":
					avatar_sam_mainMaterial.mainTexture = avatar_color_sam_orangeLight; 
					sam_disc.mainTexture = disc_color_sam_orangeLight;
					break; 
				case "orangeDark":
					avatar_sam_mainMaterial.mainTexture = avatar_color_sam_orangeDark; 
					sam_disc.mainTexture = disc_color_sam_orangeDark;
					break;
				} 
			}
		}
		if(activeChar == char_quorra)
		{
			if(whiteSuitIsUnlocked)
			{
				switch (activeColor)
				{
				case "blueLight":
					avatar_quorra_mainMaterial.mainTexture = avatar_color_quorra_white_blueLight; 
					quorra_disc.mainTexture = disc_white_blueLight;
					break; 
				case "blueDark":
					avatar_quorra_mainMaterial.mainTexture = avatar_color_quorra_white_blueDark; 
					quorra_disc.mainTexture = disc_white_blueDark;
					break;
				case "orangeLight":
					avatar_quorra_mainMaterial.mainTexture = avatar_color_quorra_white_orangeLight; 
					quorra_disc.mainTexture = disc_white_orangeLight;
					break; 
				case "orangeDark":
					avatar_quorra_mainMaterial.mainTexture = avatar_color_quorra_white_orangeDark; 
					quorra_disc.mainTexture = disc_white_orangeDark;
					break;
				}
			}
			else
			{
				switch (activeColor)
				{
				case "blueLight":
					avatar_quorra_mainMaterial.mainTexture = avatar_color_quorra_blueLight; 
					quorra_disc.mainTexture = disc_color_quorra_blueLight;
					break; 
				case "blueDark":
					avatar_quorra_mainMaterial.mainTexture = avatar_color_quorra_blueDark; 
					quorra_disc.mainTexture = disc_color_quorra_blueDark;
					break;
				case "orangeLight":
					avatar_quorra_mainMaterial.mainTexture = avatar_color_quorra_orangeLight; 
					quorra_disc.mainTexture = disc_color_quorra_orangeLight;
					break; 
				case "orangeDark":
					avatar_quorra_mainMaterial.mainTexture = avatar_color_quorra_orangeDark; 
					quorra_disc.mainTexture = disc_color_quorra_orangeDark;
					break;			
				}
			}
		}
		// The other four avatars have one texture per color and no white variant.
		if(activeChar == male1)
		{			
			switch (activeColor)
			{
			case "blueLight":
				avatar_male1_mainMaterial.mainTexture = avatar_color_male1_blueLight; 
				break; 
			case "blueDark":
				avatar_male1_mainMaterial.mainTexture = avatar_color_male1_blueDark; 
				break;
			case "orangeLight":
				avatar_male1_mainMaterial.mainTexture = avatar_color_male1_orangeLight; 
				break; 
			case "orangeDark":
				avatar_male1_mainMaterial.mainTexture = avatar_color_male1_orangeDark; 
				break;
			}
		}
		if(activeChar == male2)
		{
			switch (activeColor)
			{
			case "blueLight":
				avatar_male2_mainMaterial.mainTexture = avatar_color_male2_blueLight; 
				break; 
			case "blueDark":
				avatar_male2_mainMaterial.mainTexture = avatar_color_male2_blueDark; 
				break;
			case "orangeLight":
				avatar_male2_mainMaterial.mainTexture = avatar_color_male2_orangeLight; 
				break; 
			case "orangeDark":
				avatar_male2_mainMaterial.mainTexture = avatar_color_male2_orangeDark; 
				break;
			}
		}
		if(activeChar == female1)
		{
			switch (activeColor)
			{
			case "blueLight":
				avatar_female1_mainMaterial.mainTexture = avatar_color_female1_blueLight; 
				break; 
			case "blueDark":
				avatar_female1_mainMaterial.mainTexture = avatar_color_female1_blueDark; 
				break;
			case "orangeLight":
				avatar_female1_mainMaterial.mainTexture = avatar_color_female1_orangeLight; 
				break; 
			case "orangeDark":
				avatar_female1_mainMaterial.mainTexture = avatar_color_female1_orangeDark; 
				break;
			}
		}
		if(activeChar == female2)
		{
			switch (activeColor)
			{
			case "blueLight":
				avatar_female2_mainMaterial.mainTexture = avatar_color_female2_blueLight; 
				break; 
			case "blueDark":
				avatar_female2_mainMaterial.mainTexture = avatar_color_female2_blueDark; 
				break;
			case "orangeLight":
				avatar_female2_mainMaterial.mainTexture = avatar_color_female2_orangeLight; 
				break; 
			case "orangeDark":
				avatar_female2_mainMaterial.mainTexture = avatar_color_female2_orangeDark; 
				break;
			}
		}
		
	
		if(activeBike == bike_clu)
		{
			switch (activeColor)
			{
			case "blueLight":
				bike_clu_mainMaterial.mainTexture = bike_clu_blueLight; 
				break; 
			case "blueDark":
				bike_clu_mainMaterial.mainTexture = bike_clu_blueDark; 
				break;
			case "orangeLight":
				bike_clu_mainMaterial.mainTexture = bike_clu_orangeLight; 
				break; 
			case "orangeDark":
				bike_clu_mainMaterial.mainTexture = bike_clu_orangeDark; 
				break;
			}
		}
		if(activeBike == bike_sam)
		{
			switch (activeColor)
			{
			case "blueLight":
				bike_sam_mainMaterial.mainTexture = bike_sam_blueLight; 
				break; 
			case "blueDark":
				bike_sam_mainMaterial.mainTexture = bike_sam_blueDark; 
				break;
			case "orangeLight":
				bike_sam_mainMaterial.mainTexture = bike_sam_orangeLight; 
				break; 
			case "orangeDark":
				bike_sam_mainMaterial.mainTexture = bike_sam_orangeDark; 
				break;
			}
		}
		if(activeBike == bike_flynn)
		{
			// The flynn bike shows no rider.
			if(activeChar)
				activeChar.gameObject.SetActiveRecursively(false); 
			switch (activeColor)
			{
			case "blueLight":
				bike_flynn_mainMaterial.mainTexture = bike_flynn_blueLight; 
				break; 
			case "blueDark":
				bike_flynn_mainMaterial.mainTexture = bike_flynn_blueDark; 
				break;
			case "orangeLight":
				bike_flynn_mainMaterial.mainTexture = bike_flynn_orangeLight; 
				break; 
			case "orangeDark":
				bike_flynn_mainMaterial.mainTexture = bike_flynn_orangeDark; 
				break;
			}
		}
		// The trail texture follows the color for every vehicle.
		switch (activeColor)
		{
		case "blueLight":
			trailOpeningMaterial.mainTexture = trail_blueLight; 
			break; 
		case "blueDark":
			trailOpeningMaterial.mainTexture = trail_blueDark; 
			break;
		case "orangeLight":
			trailOpeningMaterial.mainTexture = trail_orangeLight; 
			break; 
		case "orangeDark":
			trailOpeningMaterial.mainTexture = trail_orangeDark; 
			break;
		}
		
	}
	
	/// <summary>
	/// Only the exact string "true" unlocks. "True", or a boxed bool true, fails the string Equals
	/// and locks it.
	/// </summary>
	public void UpgradeAirBrakes(System.Object @bool)
	{
		if("true".Equals(@bool))
			airBrakesIsUnlocked = true;
		else
			airBrakesIsUnlocked = false; 
	}
	
	/// <summary>
	/// The color is reapplied at once so the white textures show immediately. Locking does not
	/// reapply the color, so the white textures stay until the next color or avatar change.
	/// </summary>
	public void UpgradeWhiteSuit(System.Object @bool)
	{
		if("true".Equals(@bool))
		{
			whiteSuitIsUnlocked = true;
			ChangeAvatarColor(activeColor);
		}
		else
			whiteSuitIsUnlocked = false; 
	}
	
	public void UpgradeBoost(System.Object @bool)
	{
		if("true".Equals(@bool))
			speedBoostIsUnlocked = true;
		else
			speedBoostIsUnlocked = false; 
	}
	
	/// <summary>
	/// On a download error it only prints, so firstRun stays true and destinations keep waiting.
	/// </summary>
	public IEnumerator ParseXMLData()
	{
		WWW www = new WWW(URL_xml);
		yield return www;
	  
		if (www.error != null)
			print( "error loading xml");
		
		else 
		{ 
			// Cleared before parsing, so any later ChangeDestination moves the arrows at once.
			firstRun = false; 
			XMLParser parser = new XMLParser();
			XMLNode node = parser.Parse(www.data);
			
			#region get dyk's  
			// Each value element under the first dyk element adds its text. A second parse appends
			// after the earlier tips.
			foreach (XMLNode node1 in (IEnumerable)XmlValue(node["config"], 0, "dyk", 0, "value")) 
			{
				dykArr.push((string)node1["_text"]);
			}
			#endregion
			
			
			#region set ui locales for orbs points and exit
			loc_initializing = (string)XmlValue(node["config"], 0, "ui", 0, "initializing", 0, "_text");
			loc_getToThe = (string)XmlValue(node["config"], 0, "ui", 0, "getToThe", 0, "_text");
			loc_yourEnergy = (string)XmlValue(node["config"], 0, "ui", 0, "yourEnergy", 0, "_text");
			loc_units = (string)XmlValue(node["config"], 0, "ui", 0, "units", 0, "_text");
			loc_didYouKnow = (string)XmlValue(node["config"], 0, "ui", 0, "didYouKnow", 0, "_text");
			loc_explore = (string)XmlValue(node["config"], 0, "ui", 0, "explore", 0, "_text");
			loc_sector = (string)XmlValue(node["config"], 0, "ui", 0, "sector", 0, "_text");
			loc_orbs = (string)XmlValue(node["config"], 0, "ui", 0, "orbs", 0, "_text");
			loc_cancel = (string)XmlValue(node["config"], 0, "ui", 0, "cancel", 0, "_text");
			loc_ok = (string)XmlValue(node["config"], 0, "ui", 0, "ok", 0, "_text");
			loc_bridge = (string)XmlValue(node["config"], 0, "ui", 0, "locations", 0, "bridge", 0, "_text");
			loc_endOfLineClub = (string)XmlValue(node["config"], 0, "ui", 0, "locations", 0, "endOfLineClub", 0, "_text");
			loc_outlands = (string)XmlValue(node["config"], 0, "ui", 0, "locations", 0, "outlands", 0, "_text");
			loc_gameArena = (string)XmlValue(node["config"], 0, "ui", 0, "locations", 0, "gameArena", 0, "_text");
			loc_safeHouse = (string)XmlValue(node["config"], 0, "ui", 0, "locations", 0, "safehouse", 0, "_text");
			loc_grid = (string)XmlValue(node["config"], 0, "ui", 0, "locations", 0, "grid", 0, "_text");					
			// Only the orb title is pushed to the UI here. The other strings are read when
			// messages are built.
			orbCountTitle.text = loc_orbs;
			#endregion  
			
			// Shows the destination that was stored before the config arrived, now using the
			// localized name.
			SetNextLocationPoint();
		}
	} 
	
	/// <summary>
	/// Moves the bike to the respawnArr entry at activeRespawnPointNum. If that entry is null,
	/// nothing moves. The jet is lifted to defaultLightJetY and uses a thinner trail (height 0.8)
	/// set closer, while bikes use height 1.8 with their own offsets.
	/// </summary>
	public void SetRespawnPoint()
	{ 		
		activeRespawnPoint = (GameObject)respawnArr[activeRespawnPointNum]; 
		if(activeRespawnPoint)
		{
			bike.transform.position = activeRespawnPoint.transform.position;
			bike.transform.rotation = activeRespawnPoint.transform.rotation;
			
		
			if(isOnLightJet)
			{
				Vector3 temp = bike.transform.position;
				temp.y = defaultLightJetY;
				bike.transform.position = temp;
				((TronTrail)trail.GetComponent("TronTrail")).height = 0.8f;
				// Vector3 is a struct, so each axis is written through a copy and assigned back.
				Vector3 lPos = trail.transform.localPosition;
				lPos.y = 0.03f;
				trail.transform.localPosition = lPos;
				lPos = trail.transform.localPosition;
				lPos.z = -1.7f;
				trail.transform.localPosition = lPos;
			}
			else
			{
				((TronTrail)trail.GetComponent("TronTrail")).height = 1.8f;
				Vector3 lPos = trail.transform.localPosition;
				lPos.y = -0.4752712f;
				trail.transform.localPosition = lPos;
				
				lPos = trail.transform.localPosition;
				lPos.z = -1.129918f;
				trail.transform.localPosition = lPos;
			}
		}
	}
	
	/// <summary>
	/// Both arrows are shown here, but Update turns the first-person arrow off again on the next
	/// frame unless camera 3 is active.
	/// </summary>
	public void SetNextLocationPoint()
	{
		mainCamArrow.gameObject.SetActiveRecursively(true); 
		firstPersonCamArrow.gameObject.SetActiveRecursively(true); 
		
		// Both look-at scripts aim at the chosen respawnArr object, which marks the destination.
		activeNextLocationPoint = (GameObject)respawnArr[activeNextLocationPointNum]; 
		((SmoothLookAt)mainCamArrow.GetComponent(typeof(SmoothLookAt))).target = activeNextLocationPoint.transform;
		((SmoothLookAt)firstPersonCamArrow.GetComponent(typeof(SmoothLookAt))).target = activeNextLocationPoint.transform;
		
		string message = null;
		switch (activeNextLocationPointNum)
		{
		case 0:
			message = loc_grid;
			break; 
		case 1:
			message = loc_bridge; 
		break; 
		case 2:
			message = loc_outlands; 
			break; 
		case 3:
			message = loc_safeHouse; 
			break; 
		case 4:
			message = loc_gameArena; 
			break; 
		// Index 5 uses a fixed text, not a localized one.
		case 5:
			message = "CANYON";  
			break; 
		case 6:
			message = loc_bridge;  
			break; 
		case 7:
			message = loc_endOfLineClub;  
			break; 
		default:
			break; 
		} 
		
		nextLocationGUI.text = message; 
		// For index 1 with the defaults, this shows "GET TO THE BRIDGE" for 5 seconds.
		StartCoroutine(ShowMessage(loc_getToThe + " " + message, 5));	
	}
	
	/// <summary>
	/// Fades to black over 1 second, moves the bike to the last respawn point, then fades in over 2
	/// seconds. Unlike SetRespawnPoint, it leaves the trail settings alone.
	/// </summary>
	public IEnumerator Respawn()
	{
		FadeOut(1);
		yield return new WaitForSeconds(1);
		
		messageGUI.text = string.Empty; 
		messageGUIText.text = string.Empty; 
		bike.transform.position = activeRespawnPoint.transform.position;
		bike.transform.rotation = activeRespawnPoint.transform.rotation;
		
		
		if(isOnLightJet)
		{
			Vector3 temp = bike.transform.position;
			temp.y = defaultLightJetY;
			bike.transform.position = temp;
		}
		
		StartCoroutine(FadeIn(2)); 
	}
	
	/// <summary>
	/// Fades the cover to transparent, then deactivates it once the wait ends so it is no longer
	/// drawn.
	/// </summary>
	public IEnumerator FadeIn(int time)
	{		
		if(blackCover)
			iTween.fadeTo(blackCover, TweenArgs("alpha", 0, "time", time, "transition", "linear"));
		
		yield return new WaitForSeconds(time);
		
		blackCover.gameObject.active = false;
	}

	/// <summary>
	/// Disables every camera in camArr through the late-bound "camera" property of each entry.
	/// </summary>
	public void HideAllCams()
	{	
		for(int i = 0; i < camArr.length; i++)
		{
			RuntimeServices.SetProperty(RuntimeServices.GetProperty(camArr[i], "camera"), "enabled", false);
		}
	}
	
	/// <summary>
	/// Enables exactly one camera. UnboxInt32 expects a boxed integer index from 0 to 3.
	/// </summary>
	public void ShowCam(System.Object indexNum)
	{
		HideAllCams(); 
		RuntimeServices.SetProperty(RuntimeServices.GetProperty(camArr[RuntimeServices.UnboxInt32(indexNum)], "camera"), "enabled", true);
	}
	
	/// <summary>
	/// Slows time to 0.03 instead of stopping it, so a scaled wait of 0.15 s lasts about 5 real
	/// seconds (0.15 / 0.03).
	/// </summary>
	public void PauseGame()
	{
		gameIsPaused = true;
		bike.audio.enabled = false;
		Time.timeScale = 0.03f;
	}
	
	public void UnPauseGame()
	{
		gameIsPaused = false;
		bike.audio.enabled = true;
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// If tips exist, it counts the orb, pauses, shows tip number dykNum in the large panel and
	/// moves the small panel away. After about 5 real seconds of slowed time it resumes and slides
	/// the panel out, and Enter or Return can close it sooner. With no tips, it shows the energy
	/// panel instead.
	/// </summary>
	public IEnumerator ShowDYK(int dykNum)
	{
		if(dykArr.length > 0)
		{ 
			PauseGame();
			collectOrbCount = collectOrbCount + 1; 
			pointsDisplay.text = collectOrbCount + "/" + totalOrbCount; 
			// The text field is looked up by the scene name "OrbMessageText" each time, replacing
			// the inspector reference.
			orbText = GameObject.Find("OrbMessageText").guiText; 
			dykOKbutton.text = loc_ok; 
			dykTitle.text = loc_didYouKnow; 
			orbText.text = (String)dykArr[dykNum];
			SetPositionX(orbMessageHolder, 0); 
			SetPositionX(orbMessageHolderSmall, -1); 
			yield return new WaitForSeconds(.15f); 
			UnPauseGame();
			SetPositionX(orbMessageHolder, -1);
		}
		else
		{
			// The value 1000 is passed as the energy amount, so with the defaults the panel reads
			// "Your energy has increased by\n\n1000 units".
			StartCoroutine(ShowOrbCollector(1000));
		}
	}	

	/// <summary>
	/// Counts the orb, moves the large panel away, shows the small energy panel for 2 seconds and
	/// sends the amount to the host as "addPoints".
	/// </summary>
	public IEnumerator ShowOrbCollector(float pointValue)
	{	
		collectOrbCount = collectOrbCount +1; 
		
		pointsDisplay.text = collectOrbCount + "/" + totalOrbCount;
		yourEnergyHasTitle.text = loc_yourEnergy;
		
		SetPositionX(orbMessageHolder, -1); 
		SetPositionX(orbMessageHolderSmall, 0.5f); 
		
		orbTextSmall.text = loc_yourEnergy + "\n\n" + pointValue.ToString() + " " + loc_units; 
		
		Application.ExternalCall("addPoints", pointValue.ToString());
		
		yield return new WaitForSeconds(2); 

		SetPositionX(orbMessageHolderSmall, -1);
	}

	/// <summary>
	/// Counts the orb without any panel. It flashes, for example, "COLLECTED: 3 / 12" for 3 seconds
	/// and reports the points to the host.
	/// </summary>
	public void CollectedOrb(float pointValue)
	{
		collectOrbCount = collectOrbCount +1; 
		StartCoroutine(ShowMessage("COLLECTED: " + collectOrbCount + " / " + totalOrbCount, 3));	
		pointsDisplay.text = collectOrbCount + "/" + totalOrbCount;
		Application.ExternalCall("addPoints", pointValue.ToString());
	}

	
	/// <summary>
	/// Plays a sound and queues a flicker of instant alpha jumps during the first 0.6 s. It
	/// flickers again at timeVal/2, then fades out over 0.7 s, and clears both texts after timeVal
	/// seconds. timeVal/2 is integer division, so 5 gives 2 and 3 gives 1, making the second
	/// flicker start at 2 s and 1 s.
	/// </summary>
	public IEnumerator ShowMessage(string msg, int timeVal)
	{
		messageGUI.audio.Play();
		messageGUI.text = msg;	
		iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", .5f, "time", 0, "transition", "linear"));
		iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", 1, "time", 0, "delay", .1f, "transition", "linear"));
		iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", .2f, "time", 0, "delay", .3f, "transition", "linear"));
		iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", 1, "time", 0, "delay", .4f, "transition", "linear"));
		iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", .5f, "time", 0, "delay", .5f, "transition", "linear"));
		iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", 1, "time", .5f, "delay", .6f, "transition", "linear"));
		iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", .5f, "time", 0, "delay", timeVal/2, "transition", "linear"));
		iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", 1, "time", 0, "delay", (timeVal/2)+.1f, "transition", "linear"));
		iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", 0, "time", .7f, "delay", (timeVal/2)+.4f, "transition", "linear"));
		yield return new WaitForSeconds(timeVal);	
		messageGUI.text = string.Empty; 
		messageGUIText.text = string.Empty; 
	}
	
	
	/// <summary>
	/// Flashes the warning three times, 2 seconds apart. If boundaryWarningIsUp is still set after
	/// the third flash, it respawns, about 6 scaled seconds after the first call.
	/// </summary>
	public IEnumerator ShowBoundaryWarning()
	{
		if(showingBoundaryWarning != true)
		{
			showingBoundaryWarning = true; 
			messageGUI.audio.Play();
			messageGUI.text = "WARNING: RETURN TO THE GRID IMMEDIATELY";
			iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", 0, "time", 0, "transition", "linear"));
			iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", 1, "time", .3f, "delay", .1f, "transition", "linear"));
			boundaryWarningIsUp = true;
			yield return new WaitForSeconds(2);	
			if(boundaryWarningIsUp == true)
			{
				messageGUI.audio.Play();
				iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", 0, "time", 0, "transition", "linear"));
				iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", 1, "time", .3f, "delay", .1f, "transition", "linear"));
				yield return new WaitForSeconds(2);	
				if(boundaryWarningIsUp == true)
				{
					messageGUI.audio.Play();
					iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", 0, "time", 0, "transition", "linear"));
					iTween.fadeTo(messageGUI.gameObject, TweenArgs("alpha", 1, "time", .3f, "delay", .1f, "transition", "linear"));
					yield return new WaitForSeconds(2);	
					if(boundaryWarningIsUp == true)
						StartCoroutine(Respawn());
				}
			}
			showingBoundaryWarning = false; 
		}
	}
	
	/// <summary>
	/// Plays the animation on both the sam and clu bikes, whichever one is active.
	/// </summary>
	public void OpenAirBrakes()
	{
		if(!brakesAreOpen)
		{
			brakesAreOpen = true; 
			bike_sam.animation.Play("openBrakes");
			bike_clu.animation.Play("openBrakes");
		}
	}
	
	public void CloseAirBrakes()
	{
		if (brakesAreOpen) 
		{
			brakesAreOpen = false; 
			bike_sam.animation.Play("closeBrakes");
			bike_clu.animation.Play("closeBrakes");
		}
	}
	
	/// <summary>
	/// A first press raises the time scale to 1.2, starts the blur ramp and lifts the
	/// BikeController limits to 300 and 100. After a scaled wait of 3 s, which is 2.5 real seconds
	/// at 1.2, it restores 220 and 60. A press while a boost is running takes the else branch and
	/// ends it at once.
	/// </summary>
	public IEnumerator SpeedBoost()
	{
		activeCam = (Camera)camArr[activeCamNum]; 
		
		if(!hasBoosted)
		{
			hasBoosted = true; 
			
			Time.timeScale = 1.2f; 
			isBoostingUp = true; 

			
			((BikeController)bike.GetComponent(typeof(BikeController))).isBoosting = true;
			((BikeController)bike.GetComponent(typeof(BikeController))).maxAcceleration = 300;
			((BikeController)bike.GetComponent(typeof(BikeController))).maxMotorSpeed = 100;

			yield return new WaitForSeconds(3);
			
			// A pause or sleep since the boost began keeps its own time scale.
			if(Time.timeScale == 1.2f)
				Time.timeScale = 1;
			isBoostingUp = false; 
			isBoostingDown = true; 
			((BikeController)bike.GetComponent(typeof(BikeController))).isBoosting = false;
			((BikeController)bike.GetComponent(typeof(BikeController))).maxAcceleration = 220;
			((BikeController)bike.GetComponent(typeof(BikeController))).maxMotorSpeed = 60;
			hasBoosted = false; 
		}
		else
		{
			hasBoosted = false;	
			if(Time.timeScale == 1.2f)
				Time.timeScale = 1;
			isBoostingUp = false; 
			isBoostingDown = true; 
			((BikeController)bike.GetComponent(typeof(BikeController))).isBoosting = false;
			((BikeController)bike.GetComponent(typeof(BikeController))).maxAcceleration = 220;
			((BikeController)bike.GetComponent(typeof(BikeController))).maxMotorSpeed = 60;
		}
	}
	
	/// <summary>
	/// The blur rises by 0.2 per frame up to 25, so from 0 it takes 125 frames to reach the cap. On
	/// the way down it falls by 0.2 per frame until it passes 0, then clamps and clears both ramp
	/// flags.
	/// </summary>
	public void Update ()
	{	
		if(isBoostingUp)
		{
			activeCam = (Camera)camArr[activeCamNum]; 
			((RadialBlur)activeCam.GetComponent(typeof(RadialBlur))).blurStrength += 0.2f;
		
			if(((RadialBlur)activeCam.GetComponent(typeof(RadialBlur))).blurStrength > 25)
				((RadialBlur)activeCam.GetComponent(typeof(RadialBlur))).blurStrength = 25;
		}
		
		if(isBoostingDown)
		{
			activeCam = (Camera)camArr[activeCamNum]; 
			((RadialBlur)activeCam.GetComponent(typeof(RadialBlur))).blurStrength -= 0.2f;
		
			if(((RadialBlur)activeCam.GetComponent(typeof(RadialBlur))).blurStrength < 0)
			{
				((RadialBlur)activeCam.GetComponent(typeof(RadialBlur))).blurStrength = 0;
				isBoostingUp = false; 
				isBoostingDown = false;
			}
		}
		
		if(Input.GetKeyDown("space") && speedBoostIsUnlocked)
			StartCoroutine(SpeedBoost());
		
		if(Input.GetKeyDown("down") && airBrakesIsUnlocked)
			OpenAirBrakes();
		
		if(Input.GetKeyUp("down") && airBrakesIsUnlocked)
			CloseAirBrakes(); 
		
		if(Input.GetKeyDown("up") && airBrakesIsUnlocked)
			CloseAirBrakes(); 
		
		// "enter" is the keypad key and "return" is the main key. Both close the tip panel, resume
		// play and confirm a pending exit.
		if(Input.GetKeyDown("enter"))
		{
			UnPauseGame();
			SetPositionX(orbMessageHolder, -1); 
			if(confirmingJumpOutOfUnity)
			{
				StartCoroutine(JumpOutOfUnity());
				SetPositionX(confirmMessageHolder, -1); 
				
			}
		}
		
		if(Input.GetKeyDown("return"))
		{
			UnPauseGame();
			SetPositionX(orbMessageHolder, -1); 
			if(confirmingJumpOutOfUnity)
			{
				StartCoroutine(JumpOutOfUnity());
				SetPositionX(confirmMessageHolder, -1); 
				
			}
		}
		
		// Number keys 2 to 6 pick destinations at respawnArr indices 0, 1, 7, 3 and 4.
		if(Input.GetKeyDown("2"))
		{		
			activeNextLocationPointNum = 0; 
			SetNextLocationPoint();
		}
		
		if(Input.GetKeyDown("3"))
		{
			activeNextLocationPointNum = 1; 
			SetNextLocationPoint();
		}
		
		if(Input.GetKeyDown("4"))
		{
			activeNextLocationPointNum = 7; 
			SetNextLocationPoint();
		}
		
		if(Input.GetKeyDown("5"))
		{
			activeNextLocationPointNum = 3; 
			SetNextLocationPoint();
		}
		
		if(Input.GetKeyDown("6"))
		{
			activeNextLocationPointNum = 4; 
			SetNextLocationPoint();
		}
		
		// Cycles cameras 0, 1, 2, 3 and back to 0. Camera 0 turns the look-at target back to yaw
		// 356 and resets the follow distance, while camera 1 pulls back to distance 11 at height
		// 3.
		if(Input.GetKeyDown("1"))
		{
			
			activeCamNum = activeCamNum + 1; 
			if(activeCamNum > camArr.length-1)
				activeCamNum = 0; 
			if(activeCamNum == 0)
			{
				iTween.rotateTo(camMainLookAtTarget, TweenArgs("y", 356));
				if(isOnLightJet)
					RuntimeServices.SetProperty(camMainFollowScript, "newDistance", 6);
				else
					RuntimeServices.SetProperty(camMainFollowScript, "newDistance", 4);
				RuntimeServices.SetProperty(camMainFollowScript, "height", 0.2f);
			}
			if(activeCamNum == 1)
			{
				RuntimeServices.SetProperty(camMainFollowScript, "newDistance", 11);
				RuntimeServices.SetProperty(camMainFollowScript, "height", 3);
			}
			
			ShowCam(activeCamNum);
		} 
		
		// Runs every frame, so the first-person arrow is visible only on camera 3.
		if(activeCamNum == 3)
			firstPersonCamArrow.gameObject.SetActiveRecursively(true); 
		else
			firstPersonCamArrow.gameObject.SetActiveRecursively(false); 
		
		// The orbit camera spins the look-at target at 50 degrees per second and keeps the follow
		// height at 0.
		if(activeCamNum == 2)
		{
			if(isOnLightJet)
				RuntimeServices.SetProperty(camMainFollowScript, "newDistance", 6);
			else
				RuntimeServices.SetProperty(camMainFollowScript, "newDistance", 4);
			RuntimeServices.SetProperty(camMainFollowScript, "height", 0);
			camMainLookAtTarget.transform.Rotate(Vector3.up * Time.deltaTime * 50);
		}
		
 		// Counts up by 10 per frame and clamps at the target. With a target of 25, the display
 		// shows 10, 20 and then 25.
 		if(countingPoints)
		{
			points = points + 10;
			if (points > targetPoints)
			{
				points = targetPoints; 
				countingPoints = false; 
			} 
			pointsDisplay.text = points.ToString(); 
		}
	}
	
	/// <summary>
	/// Run at load, before Start: the cameras, the respawn points in index order, the look-at
	/// target and the main camera's follow script, found by name in the scene.
	/// </summary>
	public void Main()
	{
		camArr = new UnityScript.Lang.Array();
		// GameObject.Find returns null for a missing name, and reading .camera from null throws,
		// so all four camera objects must exist.
		foreach (string camName in new string[] { "CameraMain", "CameraChase", "CameraOrbit", "CameraFirstPerson" })
			camArr.push(GameObject.Find(camName).camera);
		// Index 6 looks up "RespawnBridge" again, so entries 1 and 6 refer to the same object.
		foreach (string pointName in new string[] { "RespawnGrid", "RespawnBridge", "RespawnOutlands", "RespawnSafehouse", "RespawnArena", "RespawnCanyonBack", "RespawnBridge", "RespawnEndOfLineClub" })
			respawnArr.push(GameObject.Find(pointName));
		camMainLookAtTarget = GameObject.Find("CamMainLookAtTarget");
		// The follow script is fetched by type name as a plain Component, which is why its fields
		// are set by name elsewhere.
		camMainFollowScript = GameObject.Find("CameraMain").GetComponent("SmoothFollow");
	}
} 
