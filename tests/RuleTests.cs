/*
 * Checks edge rules behind the features: failed config loads, unknown names, guards against
 * repeated or early requests, limits, and upgrades that are still locked. Each test starts from
 * the fresh game the Game constructor builds and pokes one rule with messages, clicks, triggers
 * and keys.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : Game
{
	[Fact]
	public void ConfigThatFailsToLoadPrintsAndChangesNothing()
	{
		// For a path that does not exist, the load prints "error loading xml", trivia stays empty
		// and labels stay blank, and a later destination neither shows the arrow nor gives it a
		// target.
		Send("ChangeConfigPath", "missing.xml");
		Wait(0.1f);
		Assert.Contains("error loading xml", Heard);
		Assert.Equal(0, MainGame.dykArr.length);
		Assert.Equal("", Text("orbCountTitle"));
		Send("ChangeDestination", "bridge");
		Assert.False(Find("mainCamArrow").active);
		Assert.Null(Get<SmoothLookAt>("mainCamArrow").target);
	}

	[Fact]
	public void UnknownDestinationKeepsTheLastOne()
	{
		LoadConfig();
		Send("ChangeDestination", "safehouse");
		// An unknown destination leaves the previous target and message in place.
		Send("ChangeDestination", "moon");
		Assert.Equal("RespawnSafehouse", Get<SmoothLookAt>("mainCamArrow").target.name);
		Assert.Equal("GET TO THE SAFEHOUSE", Text("messageGUI"));
	}

	[Fact]
	public void LeaveRequestsAreIgnoredWhileTheDialogIsUpAndFiveSecondsAfter()
	{
		Send("ChangeLocation", "outlands");
		// ButtonBack in the outlands asks about the current sector, and a waypoint trigger while
		// the box is up does not replace the question.
		Click("ButtonBack");
		Assert.Equal("EXPLORE THE\nOUTLANDS\nSECTOR?", Text("confirmMessageText"));
		Trigger("Waypoint", "BikeCollider");
		Assert.Equal("EXPLORE THE\nOUTLANDS\nSECTOR?", Text("confirmMessageText"));
		Click("confirmCancel");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(-1, Position("confirmMessageHolder").x);
		// After Cancel, a waypoint trigger 4.9 s later is still ignored, while one 5.1 s later
		// opens the club question; Return confirms it like OK, and the game runs at speed 1 again.
		Wait(4.9f);
		Trigger("Waypoint", "BikeCollider");
		Assert.Equal(-1, Position("confirmMessageHolder").x);
		Wait(0.2f);
		Trigger("Waypoint", "BikeCollider");
		Assert.Equal("EXPLORE THE\nEND OF THE LINE CLUB\nSECTOR?", Text("confirmMessageText"));
		Press("return");
		Assert.Contains("page: backToFlash(endOfLineClub)", Heard);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(-1, Position("confirmMessageHolder").x);
	}

	[Fact]
	public void TriviaOrbPausesOnItsCardWhenTriviaIsLoaded()
	{
		LoadConfig();
		// With trivia loaded, the orb shows the first trivia line and pauses the game at 0.03; the
		// pause ends between 4.9 s and 5.1 s of Wait, and the point still counts.
		Trigger("Orb120", "BikeCollider");
		Assert.Equal(0.03f, Time.timeScale);
		Assert.Equal(MainGame.dykArr[0], Text("OrbMessageText"));
		Assert.Equal("DID YOU KNOW?", Text("dykTitle"));
		Assert.Equal(0, Position("OrbMessageHolder").x);
		Assert.Equal("1/3", Text("pointsDisplay"));
		Wait(4.9f);
		Assert.Equal(0.03f, Time.timeScale);
		Wait(0.2f);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(-1, Position("OrbMessageHolder").x);
	}

	[Fact]
	public void TriviaOrbPaysEnergyWhenNoTriviaIsLoaded()
	{
		// Without trivia the same orb pays 1000 energy instead and does not pause.
		Trigger("Orb120", "BikeCollider");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("page: addPoints(1000)", Heard);
		Assert.Equal("1/3", Text("pointsDisplay"));
	}

	[Fact]
	public void OrbsShowOnlyWithinTwoHundredOfTheBike()
	{
		Find("Bike").transform.position = new Vector3(0, 0, 500);
		// At z 500 the near and far orbs swap: after a 0.1 s update, Orb50 hides and Orb600 shows.
		Wait(0.1f);
		Assert.False(OrbShown("Orb50"));
		Assert.True(OrbShown("Orb600"));
	}

	[Fact]
	public void SpaceDuringABoostEndsIt()
	{
		BikeController bike = Get<BikeController>("Bike");
		Send("UpgradeBoost", "true");
		Press("space");
		Wait(1);
		// Space during a boost ends it at once; while the help screen has paused the game, space
		// leaves the 0.03 speed alone; with the boost locked again, space does nothing.
		Press("space");
		Assert.Equal(1, Time.timeScale);
		Assert.False(bike.isBoosting);
		Assert.Equal(60, bike.maxMotorSpeed);
		Press("space");
		Click("ButtonHelp");
		Press("space");
		Assert.Equal(0.03f, Time.timeScale);
		Click("ButtonHelpClose");
		Send("UpgradeBoost", "false");
		Press("space");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void JetHeightStaysWithinTwoAndTwoHundred()
	{
		Send("ChangeBike", "lightJet");
		Wait(0.1f);
		// Jet height is held between 2 and 200: −5 becomes 2 and 250 becomes 200 within one short
		// step.
		Find("Bike").transform.position = new Vector3(0, -5, 0);
		Wait(0.02f);
		Assert.Equal(2, Position("Bike").y);
		Find("Bike").transform.position = new Vector3(0, 250, 0);
		Wait(0.02f);
		Assert.Equal(200, Position("Bike").y);
	}

	[Fact]
	public void JetHitSlowsItAndItSpeedsBackUp()
	{
		Send("ChangeBike", "lightJet");
		Wait(0.1f);
		// A jet hit drops the reading to 45 without making sparks, and the reading climbs back to
		// 120 within 3 s.
		Collide("Bike");
		Wait(1);
		Assert.Equal("45", Text("speedometerGUI"));
		Assert.Null(Find("Sparks"));
		Wait(2);
		Assert.Equal("120", Text("speedometerGUI"));
	}

	[Fact]
	public void ReverseIsCappedAndShownUnscaledWhileFreeWheelsTakeTheGroundSpeed()
	{
		// Reverse is held between −10 and −9; the speedometer shows curSpeed as it is, not × 4,
		// the rear wheel follows the ground speed within 0.5, and the trail is hidden.
		Input.SetAxis("Vertical", -1);
		Wait(2);
		Assert.InRange(Get<BikeController>("Bike").motorSpeed, -10, -9);
		Assert.Equal(Get<BikeController>("Bike").curSpeed.ToString("f0"), Text("speedometerGUI"));
		Assert.InRange(Get<BikeController>("Bike").curSpeed, -10, -9);
		Assert.True(Get<Rigidbody>("Bike").velocity.z < -5);
		Near(Get<Rigidbody>("Bike").velocity.z, Get<Wheel>("wheelBL").speed, 0.5f);
		Assert.False(Find("TronTrail").active);
	}

	[Fact]
	public void AirBrakesDoNothingUntilUnlockedAndUpClosesThem()
	{
		// Before the upgrade a press of down plays no animation; after it, pressing up while down
		// is held closes the brakes.
		Press("down");
		Assert.Null(Get<Animation>("bike_sam").playing);
		Send("UpgradeAirBrakes", "true");
		Key("down", true);
		Key("up", true);
		Assert.Equal("closeBrakes", Get<Animation>("bike_clu").playing);
	}

	[Fact]
	public void CameraWrapOnTheJetFollowsFartherBack()
	{
		Send("ChangeBike", "lightJet");
		Wait(0.1f);
		// Four presses of key 1 wrap back to the main camera; on the jet it follows 6 back at
		// height 0.2, against 4 on the bike.
		for (int i = 0; i < 4; i++) Press("1");
		Assert.True(Enabled("CameraMain"));
		Assert.Equal(6, Get<SmoothFollow>("CameraMain").newDistance);
		Assert.Equal(0.2f, Get<SmoothFollow>("CameraMain").height);
	}
}
