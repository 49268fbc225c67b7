/*
 * Exercises the game's rules end to end: each test boots the game through Play (optionally loading
 * a mission), drives it with scripted clicks, keys, sends and frame runs, then asserts on the
 * singletons reached through their com fields, on PlayerPrefs and on named scene objects. The
 * tests share that global state and no test resets it beyond rebooting, which is why the assembly
 * turns off parallel test runs. Some tests call methods such as RunHelpers or HandleActions
 * directly after poking a field, so that a single rule is checked without waiting for frames.
 * WingPush alone builds its own scene from scratch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, with their branches and edges.</summary>
public class RuleTests
{
	/// <summary>
	/// An outcome counts as fired when an instantiated copy named "Outcome - &lt;name&gt;(Clone)"
	/// is active in the scene; GameObject.Find skips inactive objects, so a hidden clone reads as
	/// false.
	/// </summary>
	static bool Outcome(string name) => GameObject.Find("Outcome - " + name + "(Clone)") != null;
	/// <summary>
	/// Boots the game with the mission pref added to any extra prefs; Play.Start then steps 400
	/// frames before the test goes on.
	/// </summary>
	static void Mission(params string[] prefs)
	{
		Play.Start(prefs.Append("LOAD_MISSION=" + Content.Mission).ToArray());
	}

	[Fact]
	public void CompassCodesAtSectorEdgesAndHorizonFold()
	{
		PlaneBody pb = Play.Fly();
		// A heading matches a code within 22.5 degrees either side, edges included: 22.5 and 337.5
		// both match 0 across the wrap, and 360 matches 0.
		Assert.True(pb.CheckCompassCode(22.5f, 0) && pb.CheckCompassCode(337.5f, 0) && pb.CheckCompassCode(0, 360));
		Assert.False(pb.CheckCompassCode(23, 0) || pb.CheckCompassCode(337, 0));
		// Sector edges around 45 are 22.5 and 67.5; 68 falls just outside.
		Assert.True(pb.CheckCompassCode(67.5f, 45) && pb.CheckCompassCode(22.5f, 45));
		Assert.False(pb.CheckCompassCode(68, 45));
		// Yaw 23 is just past the N edge, so the code is NE; a roll of 200 is reported as horizon
		// 160 and horizonGround -20.
		pb.transform.rotation = Quaternion.Euler(0, 23, 200);
		pb.RunHelpers(true);
		Assert.Equal("NE", pb.metrics.compassCode);
		Assert.Equal(160, pb.metrics.horizon);
		Assert.Equal(-20, pb.metrics.horizonGround);
		pb.transform.rotation = Quaternion.Euler(0, 0, 90);
		pb.RunHelpers(true);
		Assert.Equal("N", pb.metrics.compassCode);
		Assert.Equal(90, pb.metrics.horizon);
		Assert.Equal(90, pb.metrics.horizonGround);
	}

	[Fact]
	public void LandedNeedsEveryWheelAndStallNeedsHeight()
	{
		PlaneBody pb = Play.Fly();
		// Clearing one wheel's contact must drop the landed flag while another wheel still
		// touches, and it arms a two-unit gear timeout.
		pb.dynamics.wheelfWE.colliding = false;
		pb.RunHelpers(true);
		Assert.False(pb.dynamics.planeIsLanded);
		Assert.True(pb.dynamics.anyWheelIsColliding);
		Assert.Equal(2, pb.landingGear.timeOut);
		Play.Do("run 2");
		Assert.True(pb.dynamics.planeIsLanded);
		Assert.False(InputGUI.com.isStalling);
		// Ten units up is not landed but not yet stalling; stalling only shows after a further 50
		// units.
		pb.transform.position += Vector3.up * 10;
		Play.Do("run 3");
		Assert.False(pb.dynamics.planeIsLanded);
		Assert.False(InputGUI.com.isStalling);
		pb.transform.position += Vector3.up * 50;
		Play.Do("run 3");
		Assert.True(InputGUI.com.isStalling);
	}

	[Fact]
	public void SpeedShownEasesTowardsGroundOrAirSpeed()
	{
		PlaneBody pb = Play.Fly();
		var rb = pb.GetComponent<Rigidbody>();
		rb.velocity = new Vector3(0, 0, 10);
		// The shown speed moves toward its target by 15 per second, so from 0 it gains exactly 15
		// * deltaTime in one call, and from 200 it loses the same amount.
		pb.metrics.uiMPH = 0;
		pb.RunHelpers(true);
		Assert.Equal(15 * Time.deltaTime, pb.metrics.uiMPH, 3);
		pb.metrics.uiMPH = 200;
		pb.RunHelpers(true);
		Assert.Equal(200 - 15 * Time.deltaTime, pb.metrics.uiMPH, 3);
		// On the ground the target is groundMPH; starting there, the shown value equals 0.75 of
		// mph.
		pb.metrics.uiMPH = pb.metrics.groundMPH;
		pb.RunHelpers(true);
		Assert.Equal(pb.metrics.mph * 0.75f, pb.metrics.uiMPH, 3);
		// With no wheel touching, the target switches to airspeed and the shown value climbs 15 *
		// deltaTime from groundMPH.
		foreach (WheelElement w in new[] { pb.dynamics.wheelfWE, pb.dynamics.wheellWE, pb.dynamics.wheelrWE }) w.colliding = false;
		pb.RunHelpers(true);
		Assert.Equal(pb.metrics.groundMPH + 15 * Time.deltaTime, pb.metrics.uiMPH, 3);
		// A failed engine takes off a further 100 * deltaTime in the same call.
		pb.engine.is_ok = false;
		pb.RunHelpers(true);
		Assert.Equal(pb.metrics.groundMPH + 15 * Time.deltaTime - 100 * Time.deltaTime, pb.metrics.uiMPH, 3);
	}

	[Fact]
	public void TileTexturesFollowQualityAndDistance()
	{
		string[] near = { "tile_near_lod4", "tile_near_lod3", "tile_near_lod2", "tile_near_lod1", "tile_near" };
		// Quality 0 to 4 picks the near tile texture from lod4 down to the full-size texture.
		for (int quality = 0; quality <= 4; quality++)
		{
			Play.Fly(Content.ToyLand, "QUALITY=" + quality);
			Assert.Equal(near[quality], GameObject.Find("tile_near").GetComponent<Renderer>().material.mainTexture.name);
		}
		// At quality 2 the mid and far rings use coarser lods (3 and 5), and the ring beyond has
		// its renderer switched off.
		Play.Fly(Content.ToyLand, "QUALITY=2");
		Assert.Equal("tile_mid_lod3", GameObject.Find("tile_mid").GetComponent<Renderer>().material.mainTexture.name);
		Assert.Equal("tile_far_lod5", GameObject.Find("tile_far").GetComponent<Renderer>().material.mainTexture.name);
		Assert.False(GameObject.Find("tile_beyond").GetComponent<Renderer>().enabled);
		// With the resource directory pointing nowhere, the near tile keeps its lod2 texture
		// instead of losing it.
		UpdateEvent.com.resourceDirectory = "Missing";
		Play.Do("key M 2", "run 10");
		Assert.Equal("tile_near_lod2", GameObject.Find("tile_near").GetComponent<Renderer>().material.mainTexture.name);
		Play.Do("run 20", "key Escape 1", "run 5");
		UpdateEvent.com.resourceDirectory = "Tiles";
		// After restoring the directory and zeroing near, a forced update leaves the near tile on
		// lod3.
		UpdateEvent.com.near = 0;
		UpdateEvent.com.ForceUpdate();
		Play.Do("run 70");
		Assert.Equal("tile_near_lod3", GameObject.Find("tile_near").GetComponent<Renderer>().material.mainTexture.name);
	}

	[Fact]
	public void StarsSavedOnlyUnderAKeyAndNeverLowered()
	{
		Mission();
		// A saved 3 stays 3 after a run that earned only 1 star, because a stored count is never
		// lowered.
		PlayerPrefs.SetInt(Content.MissionKey, 3);
		Play.Do("send Mission UnlockStarsLocal 1", "send InputGUI ClickedBackToMainMenu", "run 200");
		Assert.Equal(3, PlayerPrefs.GetInt(Content.MissionKey));
		Mission();
		// Unlocking 3 and locking 1 nets 2, which replaces the lower saved 1.
		PlayerPrefs.SetInt(Content.MissionKey, 1);
		Play.Do("send Mission UnlockStarsLocal 3", "send Mission LockStarsLocal 1", "send InputGUI ClickedBackToMainMenu", "run 200");
		Assert.Equal(2, PlayerPrefs.GetInt(Content.MissionKey));
		Mission();
		// With an empty mission key nothing is written, neither under the usual key nor under the
		// empty string.
		global::Mission.com.currentMissionKey = string.Empty;
		PlayerPrefs.DeleteKey(Content.MissionKey);
		Play.Do("send Mission UnlockStarsLocal 3", "send InputGUI ClickedBackToMainMenu", "run 200");
		Assert.False(PlayerPrefs.HasKey(Content.MissionKey));
		Assert.False(PlayerPrefs.HasKey(string.Empty));
	}

	[Fact]
	public void TimerTextFormat()
	{
		Mission();
		// Seconds are truncated, not rounded: 65.9 gives 1 minute 5 seconds; 600 gives 10m 00s.
		Assert.Equal("Timer: 01m 05s", global::Mission.com.DoTimer(65.9f));
		Assert.Equal("Timer: 10m 00s", global::Mission.com.DoTimer(600));
	}

	[Fact]
	public void MissionTimerOutcomesByRemainingTimeOnce()
	{
		Mission();
		(float left, string outcome)[] cases = { (950, "Timer A"), (700, "Timer B"), (400, "Timer C") };
		foreach (var (left, outcome) in cases)
		{
			MissionTimer.com.actionsDone = false;
			global::Mission.com.uiCountdown = left;
			MissionTimer.HandleActions();
			Assert.True(Outcome(outcome), outcome);
			Assert.True(MissionTimer.com.actionsDone);
		}
		// With actionsDone still set, a second call spawns nothing, so exactly one Timer A clone
		// remains.
		global::Mission.com.uiCountdown = 950;
		MissionTimer.HandleActions();
		Assert.Single(Host.Roots(), g => g.name == "Outcome - Timer A(Clone)");
		// Cleared again, a half-second timer that runs down fires the ran-out outcome.
		MissionTimer.com.actionsDone = false;
		Play.Do("click First Calibration OK", "send Mission SetTimerLocal 0.5", "run 90");
		Assert.True(Outcome("Timer Ran Out"));
	}

	[Fact]
	public void LandingOutcomeByZone()
	{
		// the mission starts aloft and raises the gear a second after the start: lower it, then set the plane down
		void SetDown(string zone, float beyond = 0)
		{
			Mission();
			Play.Do("click First Calibration OK", "run 120", "key G 2", "run 60");
			// The plane is placed 0.3 below the zone's centre and levelled, optionally pushed
			// beyond along z.
			PlaneBody.com.transform.position = GameObject.Find(zone).transform.position + new Vector3(0, -0.3f, beyond);
			PlaneBody.com.transform.rotation = Quaternion.identity;
		}
		// 150 units past zone B counts as outside every zone.
		SetDown("Landing Zone B", 150);
		Play.Do("run 90");
		Assert.True(Outcome("Landed Outside All Zones"));
		SetDown("Landing Zone B");
		Play.Do("run 90");
		Assert.True(Outcome("Landed In Secondary Zone"));
		// Landing in zone A with time left fires the in-time outcome rather than the primary-zone
		// one.
		SetDown("Landing Zone A");
		global::Mission.com.uiCountdown = 500;
		Play.Do("run 90");
		Assert.True(Outcome("Landed In Time"));
		Assert.False(Outcome("Landed In Primary Zone"));
		Mission();
		// Triggering failure 0 from the events menu ends in a crash plus the timer's crash
		// outcome.
		Play.Do("click First Calibration OK", "run 2", "click Events Button", "click Failure 0", "run 60");
		Assert.True(Outcome("Crashed") && Outcome("Timer Crash"));
	}

	[Fact]
	public void AltitudeLimitStopsTheMissionTimer()
	{
		Mission();
		// A 1-unit ceiling is crossed at once; the limiter marks the timer's actions done, so the
		// later run-out does not fire.
		MissionAltitudeLimiter.com.maxAltitude = 1;
		Play.Do("click First Calibration OK", "run 60", "send Mission SetTimerLocal 0.5", "run 60");
		Assert.True(Outcome("Too High"));
		Assert.True(MissionTimer.com.actionsDone);
		Assert.False(Outcome("Timer Ran Out"));
	}

	[Fact]
	public void MapBoundsWrapAndMinimumHeight()
	{
		PlaneBody pb = Play.Fly();
		Play.Do("run 30");
		Renderer bounds = GameObject.Find("Map Bounds").GetComponent<Renderer>();
		// Crossing the minimum x by 10 moves the plane to 25 inside the maximum x edge; the assert
		// checks this only to whole units.
		pb.transform.position = new Vector3(bounds.bounds.min.x - 10, 600, 0);
		Play.Do("run 16");
		Assert.Equal(bounds.bounds.max.x - 25, pb.transform.position.x, 0);
		// Crossing the maximum z wraps to 25 inside the minimum z, and the height of 10 is raised
		// to at least the minimum height less 5.
		pb.transform.position = new Vector3(0, 10, bounds.bounds.max.z + 10);
		Play.Do("run 16");
		Assert.Equal(bounds.bounds.min.z + 25, pb.transform.position.z, 0);
		Assert.True(pb.transform.position.y >= MapBounds.com.minimumHeightPosition - 5);
		// With LoadNewLevel at that edge and the height wrap off, the plane is left beyond the
		// bound and low.
		MapBounds.com.topWrapMode = MapBoundNavigation.LoadNewLevel;
		MapBounds.com.useMinimumHeightWrap = false;
		pb.transform.position = new Vector3(0, 10, bounds.bounds.max.z + 10);
		Play.Do("run 16");
		Assert.True(pb.transform.position.z > bounds.bounds.max.z && pb.transform.position.y < 20);
	}

	[Fact]
	public void OriginShiftsPastThresholdKeepingHeight()
	{
		Play.Fly();
		Transform ground = GameObject.Find("Ground").transform, cam = DynamicOrigin.com.transform;
		Vector3 start = ground.position;
		// A camera 60 out does not move the ground; at 150 out the ground shifts by -150 in x.
		cam.position = new Vector3(60, 80, 0);
		DynamicOrigin.com.fixOnThisFrame = true;
		DynamicOrigin.com.OnRenderObject();
		Assert.Equal(start, ground.position);
		cam.position = new Vector3(150, 80, 0);
		DynamicOrigin.com.fixOnThisFrame = true;
		DynamicOrigin.com.OnRenderObject();
		Assert.True(Vector3.Distance(start + new Vector3(-150, 0, 0), ground.position) < 1e-3f);
		// Once height is no longer ignored, a camera 150 up also shifts the ground -150 in y, on
		// top of the earlier x shift.
		DynamicOrigin.com.ignoreHeight = false;
		cam.position = new Vector3(0, 150, 0);
		DynamicOrigin.com.fixOnThisFrame = true;
		DynamicOrigin.com.OnRenderObject();
		Assert.True(Vector3.Distance(start + new Vector3(-150, -150, 0), ground.position) < 1e-3f);
	}

	/// <summary>The speed change one fixed step of a lone wing element gives a body moving at the given velocity.</summary>
	static Vector3 WingPush(Vector3 velocity, System.Action<WingElement> setup)
	{
		// Gravity is off so the velocity change comes from the wing element alone, over two host
		// steps.
		Host.Reset();
		var rb = new GameObject("Wing").AddComponent<Rigidbody>();
		rb.useGravity = false;
		var wing = rb.gameObject.AddComponent<WingElement>();
		setup(wing);
		rb.velocity = velocity;
		Host.Step(2);
		return rb.velocity - velocity;
	}

	[Fact]
	public void WingLiftModelsAndTheirGuards()
	{
		Vector3 slow = new Vector3(0, -2, 10), steep = new Vector3(0, -6, 8), steeper = new Vector3(0, -8, 6);
		// In the low-angle model a shallow descent gets upward push, and the two steeper flows get
		// the same push magnitude.
		Assert.True(WingPush(slow, w => w.high_aoa = false).y > 0);
		Assert.Equal(WingPush(steep, w => w.high_aoa = false).magnitude, WingPush(steeper, w => w.high_aoa = false).magnitude, 3);
		// An al0 of 0.1 acts like level flow turned down by 0.1 radians: both give the same push
		// magnitude.
		Assert.Equal(WingPush(new Vector3(0, 0, 10), w => { w.high_aoa = false; w.al0 = 0.1f; }).magnitude,
			WingPush(new Vector3(0, -10 * Mathf.Sin(0.1f), 10 * Mathf.Cos(0.1f)), w => { w.high_aoa = false; w.al0 = 0; }).magnitude, 3);
		Assert.True(WingPush(slow, w => w.high_aoa = true).y > 0);
		// The high-angle model separates the two steep cases.
		Assert.NotEqual(WingPush(steep, w => w.high_aoa = true).magnitude, WingPush(steeper, w => w.high_aoa = true).magnitude, 3);
		System.Action<WingElement> flatFoil = w =>
		{
			w.use_airfoil = true;
			w.aerofoil = w.gameObject.AddComponent<Aerofoil>();
			w.aerofoil.CL = new AnimationCurve(new Keyframe(-90, 0), new Keyframe(90, 0));
			w.aerofoil.CD = new AnimationCurve(new Keyframe(-90, 0.5f), new Keyframe(90, 0.5f));
			w.aerofoil.CM = new AnimationCurve(new Keyframe(0, 0));
		};
		// An airfoil with zero CL and a constant CD of 0.5 gives no vertical push and only drag
		// against the motion.
		Vector3 foil = WingPush(new Vector3(0, 0, 10), flatFoil);
		Assert.Equal(0, foil.y, 4);
		Assert.True(foil.z < 0);
		// At 101 units per second the element adds nothing, and a NaN velocity component yields no
		// z change; neither may log an error.
		Assert.Equal(Vector3.zero, WingPush(new Vector3(0, 0, 101), w => { }));
		Assert.Equal(0, WingPush(new Vector3(float.NaN, 0, 10), w => { }).z);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GearOnlyInTheAirAfterTimeoutAndBrakeHoldsBelowFiveMph()
	{
		PlaneBody pb = Play.Fly();
		InputGUI gui = InputGUI.com;
		// Pressing gear while landed keeps it down; in the air it also stays down while the
		// timeout runs or the gear animation is mid-way, and rises only at normalizedTime 1.
		gui.GearButtonPressed();
		Assert.True(pb.landingGear.landingGearOn);
		pb.dynamics.planeIsLanded = false;
		pb.landingGear.timeOut = 1;
		gui.GearButtonPressed();
		Assert.True(pb.landingGear.landingGearOn);
		pb.landingGear.timeOut = 0;
		pb.landingGear.normalizedTime = 0.5f;
		gui.GearButtonPressed();
		Assert.True(pb.landingGear.landingGearOn);
		pb.landingGear.normalizedTime = 1;
		gui.GearButtonPressed();
		Assert.False(pb.landingGear.landingGearOn);

		Play.Fly();
		pb = PlaneBody.com;
		Play.Do("key N 2", "key Equals 10", "run 30");
		// Held at near standstill, the wheels get a drag above 2,000,000.
		Assert.True(pb.dynamics.wheell.drag > 2000000 && pb.metrics.mph < 1);
		Play.Do("key B 2", "run 60", "key B 2", "run 2");
		// Above 5 mph braking uses no linear drag, only an angular drag between zero and the
		// engine's brake strength.
		Assert.True(InputGUI.com.isBraking && pb.metrics.mph > 5);
		Assert.Equal(0, pb.dynamics.wheell.drag);
		Assert.True(pb.dynamics.wheell.angularDrag > 0 && pb.dynamics.wheell.angularDrag < pb.engine.brakeStrength);
	}

	[Fact]
	public void RebindingAKey()
	{
		PlaneBody pb = Play.Fly();
		Play.Do("key Escape 1", "send InputGUI _PauseTransitionMainMenuToSettings", "run 60", "send InputGUI _PauseTransitionSettingsToInputKeys", "run 60");
		// A binding being captured shows "..."; pressing T binds it and leaves the secondary
		// binding unchanged.
		Play.Do("click Increase Throttle Primary", "run 1");
		Assert.Equal("...", GameObject.Find("Increase Throttle Primary").GetComponentInChildren<UnityEngine.UI.Text>().text);
		Play.Do("key T 1", "run 1");
		Assert.Equal("T", GameObject.Find("Increase Throttle Primary").GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.Equal("JoystickButton11", GameObject.Find("Increase Throttle Secondary").GetComponentInChildren<UnityEngine.UI.Text>().text);
		Play.Do("send InputGUI ClickedResume False", "key N 2", "key Equals 20");
		// Equals no longer raises throttle once T has replaced it, and the binding survives a
		// level restart until the input is reset.
		Assert.Equal(0.001f, pb.dynamics.throttle, 3);
		Play.Do("key T 20");
		Assert.True(pb.dynamics.throttle > 0.2f);
		Play.Do("send InputGUI ClickedRestartLevel", "run 400", "click First Calibration OK", "run 60", "key N 2", "key Equals 20");
		pb = PlaneBody.com;
		Assert.Equal(0.001f, pb.dynamics.throttle, 3);
		Play.Do("key T 20");
		Assert.True(pb.dynamics.throttle > 0.2f, "the rebound key answers after a restart");
		Play.Do("send InputGUI ResetCInput", "key Equals 20");
		Assert.True(pb.dynamics.throttle > 0.5f);
	}

	[Fact]
	public void SavedSettingsAreReadAtStart()
	{
		// Fog is forced on first so that the off state can only come from the saved pref.
		RenderSettings.fog = true;
		PlaneBody pb = Play.Fly(Content.ToyLand, "userInputSensitivity=0.4", "userInputInvertYAxis=1", "USER_GRAPHICS_OPTIONS_FOG=0");
		Assert.Equal(0.4f, InputGUI.com.userInputSensitivity);
		Assert.Equal(0.4f, InputGUI.com.inputSensitivityButton.value);
		Assert.True(InputGUI.com.userInputInvertYAxis && InputGUI.com.inputInvertYAxisButton.isOn);
		Assert.False(RenderSettings.fog);
		Play.Do("key D 20");
		float loaded = cInput.GetAxis("Aileron");
		// Reapplying the loaded sensitivity leaves the aileron response unchanged.
		Play.Do("run 30", "send InputGUI SetInputSensitivity", "key D 20");
		Assert.Equal(loaded, cInput.GetAxis("Aileron"), 4);
		Play.Do("key N 2", "key B 2", "key Equals 45", "run 150");
		// With the Y axis inverted, pressing W gives a positive elevator angle.
		Host.Press(KeyCode.W);
		Play.Do("run 10");
		Assert.True(pb.dynamics.elevator_angle > 0);
		// A start without the invert pref turns it off and stores 0.
		Play.Fly();
		Assert.False(InputGUI.com.userInputInvertYAxis);
		Assert.Equal(0, PlayerPrefs.GetInt("userInputInvertYAxis", -1));
	}

	[Fact]
	public void MissingLevelOrPlaneKeyFallsBack()
	{
		Play.Fly();
		// With no plane key the default AIRPLANE is used and the miss is logged; with no level key
		// the game stays in the main menu.
		Assert.Contains(Host.log, l => l.Contains("Plane To Load PlayerPrefs Key was not found"));
		Assert.Equal("AIRPLANE", PlaneBody.com.name);
		Play.Start();
		Assert.Contains(Host.log, l => l.Contains("Level To Load PlayerPrefs Key was not found"));
		Assert.Equal("Main Menu", Host.loadedScene);
	}
}
