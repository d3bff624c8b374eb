/*
 * Checks the game's features one at a time against the fresh game the Game constructor builds.
 * Each test drives the scene only through messages to MainGO, clicks, triggers, collisions, key
 * and axis input, then lets time pass with Wait and reads text, positions, enabled flags, statics
 * and Heard. Time spans in the asserts bracket an event, with one check just before and one just
 * after the expected moment.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the jobs list, in its order.</summary>
public class JobTests : Game
{
	[Fact]
	public void StartLoadsTronTellsThePageAndFadesIn()
	{
		// The constructor's 0.2 s run is already enough for the loaded level to report to the page
		// and show the empty score.
		Assert.Contains("page: unityLoadComplete(loaded)", Heard);
		Assert.Equal("0/3", Text("pointsDisplay"));
		Assert.True(Find("blackCover").active);
		// The black cover starts shown and must be gone, with alpha 0, within 1.1 s.
		Wait(1.1f);
		Assert.False(Find("blackCover").active);
		Assert.Equal(0, Get<GUITexture>("blackCover").alpha);
		Assert.True(Enabled("CameraMain"));
		Assert.False(Enabled("CameraChase") || Enabled("CameraOrbit") || Enabled("CameraFirstPerson"));
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void KillUnitySleepsAndInitUnityWakes()
	{
		Wait(1.1f);
		// KillUnity is expected to mute at once, hide the grid, bike and jet, and slow game time
		// to a tenth.
		Send("KillUnity");
		Assert.Equal(0, AudioListener.volume);
		Assert.False(Find("gridHolder").active || Find("bike_sam").active || Find("lightJet").active);
		Assert.Equal(0.1f, Time.timeScale);
		// A second later the cover is back at only about 0.1 alpha; InitUnity then restores
		// objects, time and sound, and the cover fades out again within 1.1 s.
		Wait(1);
		Assert.True(Find("blackCover").active);
		Near(0.1f, Get<GUITexture>("blackCover").alpha);
		Send("InitUnity");
		Assert.True(Find("gridHolder").active && Find("bridgeHolder").active);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Wait(1.1f);
		Assert.False(Find("blackCover").active);
		Assert.Equal(0, Get<GUITexture>("blackCover").alpha);
	}

	[Fact]
	public void ConfigFillsTriviaLabelsAndPointsTheArrows()
	{
		LoadConfig();
		// dykArr holds the trivia lines, and the config supplies three.
		Assert.Equal(3, MainGame.dykArr.length);
		Assert.Equal("ORBS", Text("orbCountTitle"));
		Assert.Equal("END OF LINE CLUB", Text("nextLocationGUI"));
		Assert.Equal("GET TO THE END OF LINE CLUB", Text("messageGUI"));
		Assert.Equal("RespawnEndOfLineClub", Get<SmoothLookAt>("mainCamArrow").target.name);
	}

	[Fact]
	public void HelpImageIsReplacedByTheDownloadedOne()
	{
		// A plain path skips HttpClient: WWW reads the file from disk, and LoadImageIntoTexture
		// takes width and height from bytes 16–19 and 20–23 of the PNG header, big-endian, so 256
		// by 64 is the size written in the image in stubs.
		Send("InfoImgPathLightJet", Path.Combine(Root, "stubs", "tronLogoUI.png"));
		Wait(0.1f);
		Assert.Equal(256, Main.helpScreenTexture.texture.width);
		Assert.Equal(64, Main.helpScreenTexture.texture.height);
	}

	[Fact]
	public void DestinationPointsBothArrowsAndShowsTheMessage()
	{
		LoadConfig();
		Send("ChangeDestination", "bridge");
		Assert.Equal("BRIDGE", Text("nextLocationGUI"));
		Assert.Equal("GET TO THE BRIDGE", Text("messageGUI"));
		Assert.Equal("RespawnBridge", Get<SmoothLookAt>("firstPersonCamArrow").target.name);
		Wait(2);
		// The arrow's forward vector is compared with the unit vector to the bridge: a dot product
		// of at least 0.999 means they differ by under about 2.6° (acos 0.999), so after 2 s the
		// arrow has turned onto its new target.
		Vector3 pointing = Find("mainCamArrow").transform.rotation * Vector3.forward;
		Vector3 toBridge = Position("RespawnBridge") - Position("mainCamArrow");
		Near(1, Vector3.Dot(pointing, toBridge * (1 / toBridge.magnitude)), 0.001f);
		// The message clears between 2 s and 5.1 s after the destination is set; key 4 then points
		// the arrow back at the club.
		Wait(3.1f);
		Assert.Equal("", Text("messageGUI"));
		Press("4");
		Assert.Equal("RespawnEndOfLineClub", Get<SmoothLookAt>("mainCamArrow").target.name);
	}

	[Fact]
	public void LocationPutsTheBikeOnItsRespawnPoint()
	{
		Send("ChangeLocation", "outlands");
		// Positions are compared as text, which matches exactly at the two decimals ToString
		// prints.
		Assert.Equal("(-1500.00, 0.00, 0.00)", Position("Bike").ToString());
		Assert.Equal(1.8f, Get<TronTrail>("TronTrail").height);
		Near(-1.129918f, Find("TronTrail").transform.localPosition.z);
		Send("ChangeLocation", "canyonBack");
		Assert.Equal("(-1500.00, 0.00, -600.00)", Position("Bike").ToString());
	}

	[Fact]
	public void AvatarShowsOnlyItAndTakesTheColour()
	{
		// Colour is set before the avatar here, so the avatar has to pick up the colour already
		// chosen when it is shown.
		Send("ChangeAvatarColor", "blueDark");
		Send("ChangeAvatar", "quorra");
		Assert.True(Find("char_quorra").active);
		Assert.False(Find("char_sam").active || Find("male1").active || Find("female2").active);
		Assert.Equal("avatar_color_quorra_blueDark", Main.avatar_quorra_mainMaterial.mainTexture.name);
	}

	[Fact]
	public void ColourPaintsAvatarDiscBikeAndTrail()
	{
		Send("ChangeAvatar", "sam");
		Send("ChangeBike", "clu");
		Wait(0.1f);
		Send("ChangeAvatarColor", "orangeDark");
		Assert.Equal("avatar_color_sam_orangeDark", Main.avatar_sam_mainMaterial.mainTexture.name);
		Assert.Equal("disc_color_sam_orangeDark", Main.sam_disc.mainTexture.name);
		Assert.Equal("bike_clu_orangeDark", Main.bike_clu_mainMaterial.mainTexture.name);
		Assert.Equal("trail_orangeDark", Main.trailOpeningMaterial.mainTexture.name);
		// The white suit swaps the avatar and disc textures for their white variants while the
		// chosen colour stays in the name.
		Send("UpgradeWhiteSuit", "true");
		Assert.Equal("avatar_color_sam_white_orangeDark", Main.avatar_sam_mainMaterial.mainTexture.name);
		Assert.Equal("disc_white_orangeDark", Main.sam_disc.mainTexture.name);
	}

	[Fact]
	public void VehicleJetFliesHighWithItsCameraAndRider()
	{
		Send("ChangeBike", "lightJet");
		Wait(0.04f);
		Assert.True(Find("lightJet").active);
		Assert.False(Find("bike_sam").active || Find("bike_clu").active || Find("bike_flynn").active);
		Assert.False(Get<Rigidbody>("Bike").useGravity);
		// The jet camera follows from 6 back with height damping 3.5; the jet flies at height 40
		// without gravity and uses the shorter 0.8 trail.
		Assert.Equal(6, Get<SmoothFollow>("CameraMain").newDistance);
		Assert.Equal(3.5f, Get<SmoothFollow>("CameraMain").heightDamping);
		Assert.Equal(40, Position("Bike").y);
		Assert.Equal(0.8f, Get<TronTrail>("TronTrail").height);
		Wait(1.1f);
		// 347 is −13° written in the 0–360 range eulerAngles uses, so the rider ends up pitched by
		// −13° about x after 1.1 s.
		Near(347, Find("charHolder").transform.localEulerAngles.x);
		Send("ChangeBike", "flynn");
		Wait(0.04f);
		Assert.Equal(1.8f, Get<TronTrail>("TronTrail").height);
		// Choosing sam again and then flynn must show the flynn bike while sam's rider stays
		// hidden.
		Send("ChangeAvatar", "sam");
		Send("ChangeBike", "flynn");
		Wait(0.04f);
		Assert.True(Find("bike_flynn").active);
		Assert.False(Find("char_sam").active);
	}

	[Fact]
	public void AirBrakesOpenOnDownAndCloseOnRelease()
	{
		Send("UpgradeAirBrakes", "true");
		// Key runs one frame per change, so the open animation plays right after the press and the
		// close one right after the release, on each bike model checked.
		Key("down", true);
		Assert.Equal("openBrakes", Get<Animation>("bike_sam").playing);
		Assert.Equal("openBrakes", Get<Animation>("bike_clu").playing);
		Key("down", false);
		Assert.Equal("closeBrakes", Get<Animation>("bike_sam").playing);
	}

	[Fact]
	public void WaypointAsksToLeaveAndOkTellsThePage()
	{
		Assert.Equal("END OF LINE CLUB", Get<TextMesh>("waypointText").text);
		// Entering the waypoint pauses the game at 0.03 speed and moves the confirm box to x 0; OK
		// hands the club to the page, mutes, and moves the box back to x −1, the place the tests
		// treat as hidden.
		Trigger("Waypoint", "BikeCollider");
		Assert.Equal(0.03f, Time.timeScale);
		Assert.Equal("EXPLORE THE\nEND OF THE LINE CLUB\nSECTOR?", Text("confirmMessageText"));
		Assert.Equal("CANCEL", Text("confirmCancel"));
		Assert.Equal(0, Position("confirmMessageHolder").x);
		Click("confirmOK");
		Assert.Contains("page: backToFlash(endOfLineClub)", Heard);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(-1, Position("confirmMessageHolder").x);
	}

	[Fact]
	public void OrbPaysEnergyOnceAndGoes()
	{
		Assert.True(OrbShown("Orb50"));
		Assert.False(OrbShown("Orb600"));
		// The second trigger on the same orb must do nothing: the sound plays once, and
		// Assert.Single demands that exactly one Heard line equals the addPoints call.
		Trigger("Orb50", "BikeCollider");
		Trigger("Orb50", "BikeCollider");
		Assert.Equal(1, Get<AudioSource>("Orb50").plays);
		Assert.Equal("1/3", Text("pointsDisplay"));
		Assert.Equal("Your energy has increased by\n\n1000 units", Text("orbTextSmall"));
		Assert.Equal(0.5f, Position("orbMessageHolderSmall").x);
		Assert.Single(Heard, "page: addPoints(1000)");
		// The orb object is destroyed within 1.1 s, and its message leaves between 1.1 s and 2.1
		// s.
		Wait(1.1f);
		Assert.Null(Find("Orb50"));
		Wait(1);
		Assert.Equal(-1, Position("orbMessageHolderSmall").x);
	}

	[Fact]
	public void CollectedOrbCountsAndPays()
	{
		// The sent value is what the page receives, while the count still rises by one.
		Send("CollectedOrb", "500");
		Assert.Equal("1/3", Text("pointsDisplay"));
		Assert.Equal("COLLECTED: 1 / 3", Text("messageGUI"));
		Assert.Contains("page: addPoints(500)", Heard);
	}

	[Fact]
	public void BoundaryWarnsThreeTimesThenRespawns()
	{
		Send("ChangeLocation", "safehouse");
		Find("Bike").transform.position = new Vector3(0, 0, 1990);
		Trigger("Bike", "Boundary");
		Assert.Equal("WARNING: RETURN TO THE GRID IMMEDIATELY", Text("messageGUI"));
		// Three warning sounds within 4.1 s leave the bike where it was; by 7.1 s it is within 1
		// of its respawn point, and by 9.2 s the black cover is gone.
		Wait(4.1f);
		Assert.Equal(3, Get<AudioSource>("messageGUI").plays);
		Assert.True(Position("Bike").z > 1900);
		Wait(3);
		Assert.True(Vector3.Distance(Position("Bike"), Position("RespawnSafehouse")) < 1);
		Wait(2.1f);
		Assert.False(Find("blackCover").active);
	}

	[Fact]
	public void ThrottleDrivesTheBikeAndSteeringTurnsIt()
	{
		BikeController bike = Get<BikeController>("Bike");
		// Full throttle for 2 s: speed settles between 30 and 60, the front wheel turns at the
		// motor speed within 2, and the speedometer shows motorSpeed × 4 with no decimals, so 45
		// shows as 180.
		Input.SetAxis("Vertical", 1);
		Wait(2);
		Assert.InRange(bike.motorSpeed, 30, 60);
		Near(bike.motorSpeed, Get<Wheel>("wheelFL").speed, 2);
		Assert.True(Position("Bike").z > 30);
		Assert.Equal((bike.motorSpeed * 4).ToString("f0"), Text("speedometerGUI"));
		Assert.InRange(Get<AudioSource>("Bike").pitch, 1, 1.2f);
		Assert.True(Find("TronTrail").active);
		Input.SetAxis("Horizontal", 1);
		Wait(0.2f);
		Assert.InRange(Find("Bike").transform.eulerAngles.y, 10, 90);
		Assert.True(Get<Rigidbody>("Bike").velocity.x > 5);
		// localRotation.z is a quaternion component; if the lean is about z alone, −1/16 is a lean
		// of about −7.2° (2·asin(1/16)).
		Near(-1f / 16, Find("LightCycle").transform.localRotation.z, 0.001f);
		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", 0);
		// With both axes released the bike coasts for 10 s down to a speed of 0.09–0.1, and the
		// rigidbody's speed agrees within 0.11.
		Wait(10);
		Assert.InRange(bike.motorSpeed, 0.09f, 0.1f);
		Assert.InRange(Get<Rigidbody>("Bike").velocity.magnitude, 0.09f, 0.11f);
	}

	[Fact]
	public void BoostSpeedsUpBlursAndEnds()
	{
		BikeController bike = Get<BikeController>("Bike");
		Send("UpgradeBoost", "true");
		// Space with the boost unlocked speeds game time to 1.2 and raises the limits from 220/60
		// to 300/100; the boost ends between 2.4 s and 2.6 s, and the blur, about 24–25 near the
		// end, is back to 0 within 2.6 s more.
		Press("space");
		Assert.Equal(1.2f, Time.timeScale);
		Assert.True(bike.isBoosting);
		Assert.Equal(300, bike.maxAcceleration);
		Assert.Equal(100, bike.maxMotorSpeed);
		Wait(2.4f);
		Assert.InRange(Get<RadialBlur>("CameraMain").blurStrength, 24, 25);
		Wait(0.2f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(bike.isBoosting);
		Assert.Equal(220, bike.maxAcceleration);
		Assert.Equal(60, bike.maxMotorSpeed);
		Wait(2.6f);
		Assert.Equal(0, Get<RadialBlur>("CameraMain").blurStrength);
		// A boost is started and then KillUnity is sent: 31 s later time must still run at
		// KillUnity's 0.1, so the boost ending does not put back a speed of 1.
		Press("space");
		Send("KillUnity");
		Wait(31);
		Assert.Equal(0.1f, Time.timeScale);
	}

	[Fact]
	public void JetFliesAtFortyAndTheSpeedKeysChangeIt()
	{
		Send("ChangeBike", "lightJet");
		Wait(1);
		// The jet shows 120 while covering about 40 units per second, so its readout is three
		// times its speed.
		Assert.Equal("120", Text("speedometerGUI"));
		float z = Position("Bike").z;
		Wait(1);
		Near(40, Position("Bike").z - z, 1);
		Input.SetAxis("Horizontal", 1);
		Wait(0.5f);
		Input.SetAxis("Horizontal", 0);
		Near(50, Find("Bike").transform.eulerAngles.y, 3);
		// Holding '.' raises the reading to 300 within 1.5 s and ',' brings it back to 120; a hit
		// then drops it to 45.
		Key(".", true);
		Wait(1.5f);
		Assert.Equal("300", Text("speedometerGUI"));
		Key(".", false);
		Key(",", true);
		Wait(1.5f);
		Assert.Equal("120", Text("speedometerGUI"));
		Collide("Bike");
		Wait(1);
		Assert.Equal("45", Text("speedometerGUI"));
	}

	[Fact]
	public void SparksAppearAtTheBikeAndPlayOneOfThreeSounds()
	{
		// One frame after a hit the sparks sit on the bike; the last printed line is the chosen
		// index 0–2 and the clip is the next sound, so 2 plays sound3.
		Collide("Bike");
		Engine.Frame();
		GameObject sparks = Find("Sparks");
		Assert.True(Vector3.Distance(Position("Bike"), sparks.transform.position) < 0.01f);
		Assert.Contains(Heard.Last(), new[] { "0", "1", "2" });
		Assert.Equal("sound" + (int.Parse(Heard.Last()) + 1), sparks.audio.clip.name);
		Assert.Equal(1, sparks.audio.plays);
	}

	[Fact]
	public void KeyOneStepsThroughTheCamerasAndWraps()
	{
		Input.SetAxis("Vertical", 1);
		// Key 1 steps from main to chase to orbit to first person and back to main; with throttle
		// on, the chase camera sits 11 behind the bike within 0.3, and 3 above it.
		Press("1");
		Assert.True(Enabled("CameraChase") && !Enabled("CameraMain"));
		Wait(2);
		Input.SetAxis("Vertical", 0);
		Assert.True(Position("Bike").z > 50);
		Near(11, Position("Bike").z - Position("CameraChase").z, 0.3f);
		Near(3, Position("CameraChase").y - Position("Bike").y, 0.1f);
		Press("1");
		Assert.True(Enabled("CameraOrbit") && !Enabled("CameraChase"));
		Wait(1);
		Near(50, Find("CamMainLookAtTarget").transform.localEulerAngles.y, 3);
		Press("1");
		Assert.True(Enabled("CameraFirstPerson") && Find("firstPersonCamArrow").active);
		Press("1");
		Assert.True(Enabled("CameraMain") && !Enabled("CameraFirstPerson"));
		Assert.False(Find("firstPersonCamArrow").active);
		// Back on the main camera the follow distance is 4, and the look target swings to 356,
		// that is −4°.
		Assert.Equal(4, Get<SmoothFollow>("CameraMain").newDistance);
		Wait(1.1f);
		Near(356, Find("CamMainLookAtTarget").transform.localEulerAngles.y);
	}

	[Fact]
	public void ButtonsPauseForHelpToggleScreenAndSound()
	{
		Click("ButtonHelp");
		Assert.Equal(0.03f, Time.timeScale);
		Assert.True(Find("HelpScreen").active && Find("ButtonHelpClose").active);
		Click("ButtonHelpClose");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Find("HelpScreen").active);
		Click("ButtonHelp");
		Click("dykOKbutton");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(-1, Position("OrbMessageHolder").x);
		Click("ButtonFullScreen");
		Assert.True(Screen.fullScreen);
		Click("ButtonVol");
		Assert.Equal(0, AudioListener.volume);
		Click("ButtonVol");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void RadarDrawsEachPortalAtItsOffsetTurnedWithTheHeading()
	{
		// Each drawn entry is printed as name, then rect. At heading 0 the two blips sit at (0,
		// −15) and (+35, 0) from (850, 423); turned 180°, the offsets flip to (0, +15) and (−35,
		// 0); in the bottom-left corner the same offsets hang off (134, 562).
		Assert.Equal(new[] { "blipChasing (850, 408, 12x12)", "blip (885, 423, 12x12)" }, Engine.Drawn.Select(d => d.Item2 + " " + d.Item1));
		Find("Bike").transform.eulerAngles = new Vector3(0, 180, 0);
		Engine.Frame();
		Assert.Equal(new[] { "blipChasing (850, 438, 12x12)", "blip (815, 423, 12x12)" }, Engine.Drawn.Select(d => d.Item2 + " " + d.Item1));
		Get<Radar>("Radar").radarLocation = Radar.radarLocationValues.bottomLeft;
		// Start runs again because the test expects the new corner to take effect only when Start
		// reads it.
		Get<Radar>("Radar").Start();
		Engine.Frame();
		Assert.Equal(new[] { "blipChasing (134, 577, 12x12)", "blip (99, 562, 12x12)" }, Engine.Drawn.Select(d => d.Item2 + " " + d.Item1));
	}

	[Fact]
	public void LogoIsDownloadedIntoItsTexture()
	{
		// The logo's address begins with the redirect prefix set in Game, so it is read from
		// stubs/ on disk and sized from its PNG header.
		Assert.Equal(256, Get<GUITexture>("LogoHolder").texture.width);
		Assert.Equal(64, Get<GUITexture>("LogoHolder").texture.height);
	}

	[Fact]
	public void BillboardFacesTheWayTheCameraLooks()
	{
		Wait(0.5f);
		Vector3 camera = Find("CameraMain").transform.rotation * Vector3.forward;
		Vector3 billboard = Find("Billboard").transform.rotation * Vector3.forward;
		// A dot of at least 0.9999 allows under about 0.8° (acos 0.9999) between the camera's and
		// the billboard's forward vectors.
		Near(1, Vector3.Dot(camera, billboard), 0.0001f);
	}

	[Fact]
	public void OutlandsCheckShowsGridTop()
	{
		Trigger("OutlandsCheck", "BikeCollider");
		Assert.True(Find("gridTop").active);
	}

	[Fact]
	public void PillarReturnsToItsStartPoseTenSecondsAfterAHit()
	{
		// After the hit the pillar is knocked over by hand: it stays moved at 9.8 s and is back at
		// its start pose, (30, 0, 30) with no rotation, by 10.1 s.
		Collide("Pillar");
		Find("Pillar").transform.position = new Vector3(0, 5, 0);
		Find("Pillar").transform.eulerAngles = new Vector3(0, 0, 80);
		Wait(9.8f);
		Assert.Equal(5, Position("Pillar").y);
		Wait(0.3f);
		Assert.Equal("(30.00, 0.00, 30.00)", Position("Pillar").ToString());
		Assert.Equal("(0.00, 0.00, 0.00)", Find("Pillar").transform.eulerAngles.ToString());
	}

	[Fact]
	public void SpinnerAnglesAreSpeedTimesGameTime()
	{
		Wait(1);
		Vector3 angles = Find("Spinner").transform.localEulerAngles;
		// Each axis grows at a fixed rate of 20, 15 and 5 degrees per second of Time.time, so when
		// Time.time is 1.2, x should read 24.
		Near(20 * Time.time, angles.x, 0.05f);
		Near(15 * Time.time, angles.y, 0.05f);
		Near(5 * Time.time, angles.z, 0.05f);
	}
}
