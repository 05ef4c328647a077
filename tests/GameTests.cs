/*
 * Exercises the game through Host with xUnit. Each test's constructor clears PlayerPrefs and sends
 * console output to a fresh log. Play starts a level and runs commands, Then runs more on the same
 * level, and both return everything logged since the test began followed by the current report.
 * Assertions can therefore match sounds and ad messages printed by earlier commands, while Host,
 * Engine and Input keep their static state between calls.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {
	StringWriter log = new StringWriter();

	public GameTests() {
		PlayerPrefs.DeleteAll();
		Console.SetOut(log);
	}

	/// <summary>
	/// Start already holds five frames, so the level's scripts have started before the first
	/// command.
	/// </summary>
	string Play(int level, params string[] commands) {
		Host.Start(level);
		return Then(commands);
	}

	string Then(params string[] commands) {
		foreach (string c in commands) {
			Host.Run(c);
		}
		return log + Host.Report();
	}

	[Fact]
	public void MenuAsksForAnAdAndOpensTheSpotsUpToTheHighestLevel() {
		// With level 3 saved, spots One to Three are open, and Car4 listed first means Car2 and
		// Car3 are no longer among the objects.
		PlayerPrefs.SetInt("Level", 3);
		string s = Play(0);
		Assert.Contains("ad: interstitial asked for at Default", s);
		Assert.Contains("open spots: One Two Three\n", s);
		Assert.Contains("parked: Car4 ", s);
	}

	[Fact]
	public void StoppingInAnOpenSpotLoadsItsLevelAndALockedSpotDoesNothing() {
		Play(0);
		Text info = Host.player.Info;
		// Spot Two is locked on a fresh save, so ToCars prints its message before the report.
		Assert.Contains("no Two to touch here\nlevel 0", Then("speed 0", "stay Two"));
		Assert.Contains("level 0", Then("speed 1", "stay One"));
		Assert.Equal("", info.text);
		string s = Then("speed 0", "stay One");
		Assert.Equal(("Loading!", Color.green), (info.text, info.color));
		Assert.Contains("sound: Ding at volume 0.4\nlevel 1", s);
	}

	[Fact]
	public void ColourButtonStepsTheColoursAndEachLevelStartsWithTheSavedOne() {
		Assert.Contains("colour box: Grey\n", Play(0, "color", "color"));
		Assert.Contains("car colour: (0.5, 0.5, 0.5)", Play(1));
		Assert.Contains("colour box: Grey\n", Play(0));
		Assert.Contains("colour box: Blue\n", Then("color", "color", "color", "color", "color", "color"));
		Assert.Contains("car colour: (0, 0, 1)", Play(0));
	}

	[Fact]
	public void KeysAndTouchesDriveTheWheels() {
		Play(1, "speed 5");
		Assert.Contains("motor -100 -100 -100 -100, brake 0 0 0 0, steer 0 0 -18 -18\nengine pitch 0.9", Then("keys -1 1"));
		Assert.Contains("motor 220 220 160 160, brake 200 200 0 0, steer 0 0 18 18", Then("touch 200 100 600 100"));
		Assert.Contains("motor 0 0 0 0, brake 150 150 0 0, steer 0 0 0 0\nengine pitch 0.5", Then("speed 0", "touch 120 100 400 100 700 300"));
		Assert.Contains("motor -100 -100 -100 -100, brake 0 0 0 0, steer 0 0 0 0", Then("touch 20 300 20 300 700 100"));
	}

	[Fact]
	public void StoppingInTheSpaceOffTheLinePassesAndLoadsTheNextLevel() {
		Assert.Contains("level 13\nInfo:  ", Play(13, "speed 1", "stay Finish", "speed 0", "enter Line", "stay Finish"));
		string s = Then("exit Line", "stay Finish");
		Assert.Contains("sound: Ding at volume 0.5\nlevel 13\nInfo: Pass! (0, 1, 0)", s);
		// "wait 1.8" is 90 frames and "wait 0.2" 10 more, so the next level loads between 90 and
		// 100 frames after the pass.
		Assert.Contains("level 13", Then("wait 1.8"));
		Assert.Contains("level 14\n", Then("wait 0.2"));
		Assert.Contains("level 0\n", Then("speed 0", "stay Finish", "wait 2"));
	}

	[Fact]
	public void StoppingOnAWaypointLoadsNothing() {
		Assert.DoesNotContain("sound", Play(1, "speed 0", "stay WP", "stay W2"));
	}

	[Fact]
	public void CrashingIntoTheWallFastFailsAndReloadsTheLevel() {
		Assert.Contains("sound: Hard at volume 1\nlevel 2\nInfo:  ", Play(2, "hit Fail 2"));
		Assert.Contains("Info: Fail! (1, 0, 0)", Then("hit Fail 2.5"));
		Assert.Contains("level 2\nInfo:  ", Then("wait 3"));
		Assert.Contains("Info: Pass!", Then("speed 0", "stay Finish", "hit Fail 5"));
	}

	[Fact]
	public void StartingALevelAboveTheHighestSavesIt() {
		Play(3);
		Play(2);
		Assert.Contains("open spots: One Two Three\n", Play(0));
	}

	[Fact]
	public void BackKeyGoesToTheMenuOnlyFromALevelInPlay() {
		Assert.Contains("level 0", Play(2, "escape"));
		// Split gives two parts only if "ad:" occurs once in the whole log, so Escape on the menu
		// asked for no second ad.
		Assert.Equal(2, Then("escape").Split("ad:").Length);
		Assert.Contains("level 2", Play(2, "speed 0", "stay Finish", "escape"));
		Assert.Contains("level 2", Play(2, "hit Fail 5", "escape"));
	}

	[Fact]
	public void TrafficDrivesAtTenAndTurnsOnlyTowardItsOwnWaypoints() {
		string s = Play(1, "enter WP", "wait 2");
		Assert.Contains("driveAround at (0.16, 0, -3.5) heading 90\ndriveTwo at (-20, 0, -21.8) heading 0", s);
		Assert.Contains("heading 90\ndriveTwo at (-0.16, 0, -24.5) heading -90", Then("enter W2", "wait 2"));
	}

	[Fact]
	public void CameraFollowsTheCar() {
		// Speed 10 for five frames is 10 × 0.02 × 5 = 1 unit along z, and after a second the
		// camera is at the car.
		Assert.Contains("Car at (0, 0, 1) heading 0\nCamera at (0, 0, 1) heading 0", Play(1, "speed 10", "speed 0", "wait 1"));
	}

	[Fact]
	public void ParkedCarsGetARandomColour() {
		Play(1);
		Color[] c = Engine.objects.Where(o => o.GetComponent<randomColor>() != null).Select(o => o.renderer.materials[0].color).ToArray();
		// Each channel of each parked colour lies in 0.2 to 0.9, and the two parked cars differ.
		Assert.All(c, x => Assert.All(new[] { x.r, x.g, x.b }, v => Assert.InRange(v, .2f, .9f)));
		Assert.NotEqual(c[0], c[1]);
	}
}
