/*
 * Plays whole mission scenes to check ship AI modes, the battle HUD, objective counting, the pause
 * overview and the surrender window. Each test calls Mission to load a mission past its opening
 * dialogue, spawns ships and waypoints with host commands, and steps frames or seconds. It reads
 * state back through `get` commands, drawn GUI items and GlobalClass's game data. Mission seeds
 * Random with the mission number so a run repeats the same way. Do fails the test on any host
 * error, so a command that goes wrong stops it at the point where it happened.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Enemy and ally ships, radar and HUD, objectives, pause overview and surrender, then the rules they rest on, played through the host's mission scenes and prefabs.
public class MissionAITests
{
	// plays mission n from its start: the dialogue skipped, the ship information closed, the sails
	// slider at the given speed
	static void Mission(int n, float speed = 0)
	{
		// Pause is cleared so a leftover pause does not freeze the mission. ActiveMissionID is
		// zero-based, so mission n is n - 1. Mission 1's scene is named Mission_I and the others
		// Mission_n.
		Play.Start("Mission_I");
		GlobalClass.isPause = false;
		UnityEngine.Random.seed = n;
		GlobalClass.GameDataAccess.ActiveMissionID = n - 1;
		Do("scene " + (n == 1 ? "Mission_I" : "Mission_" + n), "frames 2");
		Do(Play.TapOn("Textures/GUI/Dialogs/SKIP"), "frames 2");
		// Some missions open a ship-information window, and its OK is tapped only when it is
		// drawn.
		if (Shows("Textures/Mission_Map/Icons/ok")) Do(Play.TapOn("Textures/Mission_Map/Icons/ok"), "frames 2");
		Do("set GUI.Gui.ChangeSpeed " + speed);
	}

	static bool Shows(string content) { return GUI.Drawn.Any(d => d.Content == content); }
	/// <summary>
	/// Takes the last item with that content, so a texture drawn more than once in a frame gives
	/// its final rectangle.
	/// </summary>
	static Rect At(string content) { return GUI.Drawn.Last(d => d.Content == content).ScreenRect; }
	/// <summary>
	/// The AI's modes come back separated by semicolons, and the first is taken as the current one.
	/// </summary>
	static string Mode(string ship) { return Play.Do("get " + ship + ".AI.modes").Split(';')[0]; }
	// runs host commands that must not fail
	static string Do(params string[] lines)
	{
		string printed = Play.Do(lines);
		Assert.DoesNotContain("error:", printed);
		return printed;
	}

	static string Get(string path) { return Play.Do("get " + path); }
	/// <summary>
	/// Reads the position as a Vector3 straight from the host, not as printed text.
	/// </summary>
	static Vector3 Pos(string name) { return (Vector3)Host.Commands.Get(name + ".Transform.position"); }
	/// <summary>
	/// The banner is the first label that contains a colon, such as "Completed: ..." or "Warning:
	/// ...". Returns null when none is drawn.
	/// </summary>
	static string Banner() { return GUI.Drawn.Where(d => d.Kind == "label" && d.Content.Contains(":")).Select(d => d.Content).FirstOrDefault(); }

	// runs frames until the condition holds, at most the given number
	static bool Until(System.Func<bool> done, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			if (done()) return true;
			Do("frames 1");
		}
		// The condition is checked again after the last frame, so up to frames + 1 checks run.
		return done();
	}

	[Fact]
	public void EnemyPursuesAttacksWithSpecialAmmoFirstAndWaitsForReload()
	{
		Mission(1);
		// The Holk spawns 12 units ahead, facing back toward the player. It starts in unlimited
		// pursuit and closes to ATTACK. Incendiary ammo drops to 1 while sail-breaker stays at 2,
		// so one special ammo is used before the other.
		Do("spawn Holk Foe 2 12 _Ship.Faction=ENEMY _Ship.OwningCountry=Spain Transform.eulerAngles=0,180,0", "frames 1");
		Assert.Equal("PURSUIT_NO_RANGE_LIMIT", Mode("Foe"));
		Assert.True(Until(() => Mode("Foe") == "ATTACK", 300));
		Assert.True(Until(() => Get("Foe._Ship._IncedinaryAmmo") == "1", 300));
		Assert.Equal("2", Get("Foe._Ship._SailBreakerAmmo"));
		// After firing, the ship waits to reload while either side has fewer than 3 cannons
		// loaded. It leaves the wait only once both sides reach 3, and by then the player has
		// taken damage.
		Assert.True(Until(() => Mode("Foe") == "WAIT_FOR_RELOAD", 1200));
		Assert.Contains(new[] { Get("Foe._Ship._LeftCannonsLoaded"), Get("Foe._Ship._RightCannonsLoaded") }, loaded => float.Parse(loaded) < 3);	// a side not yet ready
		// Setting 0.5 from outside shows that the AI overwrites the turn value within one frame
		// with -1, 0 or 1.
		Do("set Foe._Ship._TurnValue 0.5", "frames 1");	// waiting, it still steers: full lock or straight
		Assert.Contains(Get("Foe._Ship._TurnValue"), new[] { "-1", "0", "1" });
		Assert.True(Until(() => Mode("Foe") != "WAIT_FOR_RELOAD", 600));
		Assert.All(new[] { "Left", "Right" }, side => Assert.True(float.Parse(Get("Foe._Ship._" + side + "CannonsLoaded")) >= 3));
		Assert.True(float.Parse(Get("Player._Ship._Durability")) < 200);

		// a galleon starts its attack 8.3 units off, past the default break-off range of 7, and keeps at it
		Vector3 p = Pos("Player");
		// InvariantCulture keeps a decimal point in the command text whatever the machine's
		// locale.
		Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "spawn Galeon Gal {0} {1} _Ship.Faction=ENEMY", p.x - 8.3f, p.z));
		Assert.True(Until(() => Mode("Gal") == "ATTACK", 10));
		Do("frames 1");
		Assert.Equal("ATTACK", Mode("Gal"));

		// a ship heading east across the player's bow takes the crossing rule, not the head-on one
		Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "spawn Holk Crosser {0} {1} _Ship.Faction=ENEMY Transform.eulerAngles=0,90,0", p.x - 3.5f, p.z + 3));
		Assert.True(Until(() => Mode("Crosser") == "ATTACK", 5));
		Do("frames 1");
		Assert.Equal("1", Get("Crosser._Ship._TurnValue"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RadarTargetsNearestEnemyAndHudShowsShipsBuffsAmmoAlliesAndBanner()
	{
		Mission(1);
		// All three ships start INACTIVE, so only the radar and HUD change. Near is an objective
		// Holk 2.6 units off and the nearest enemy. Its ship and Spain flag fill the target frame
		// with a full 87-pixel health bar. Finding it completes the first objective, so the banner
		// reports that.
		Do("spawn Fregata Far 0 14 _Ship.Faction=ENEMY _Ship.OwningCountry=Pirate _Ship.StartMode=INACTIVE",
			"spawn Holk Near 2.6 0.5 _Ship.Faction=ENEMY _Ship.OwningCountry=Spain _Ship.StartMode=INACTIVE _Ship.isMissionObjectvie=true",
			"spawn Holk Friend -6 0 _Ship.Faction=ALLY _Ship.StartMode=INACTIVE", "frames 2");
		Assert.Equal(new Rect(217, -5, 55, 55), At("HolkTex"));
		Assert.True(Shows("SpainTex") && Shows("Textures/Gui/480x320/static_Gui_enemy"));
		Assert.Equal(87, At("TargetHpBarTex").width);
		Assert.Equal(new Rect(425, 65, 40, 40), At("PinkiTex"));
		Assert.Equal(30, At("PlayerHpBarTex").width);
		Assert.Equal("Completed: Find the spanish convoy", Banner());
		float bannerY = GUI.Drawn.First(d => d.Content == Banner()).ScreenRect.y;

		// Half sails add a slow-buff icon, and the right broadside shrinks Near's bar below 87.
		// The player's bar is 101 pixels wide at 200 durability and scales linearly, so 150
		// durability would give 75.75. The rows at y 252 and 271 hold the counts shown there.
		Do("frames 30", Play.TapOn("HalfSailsTex"), "frames 1", Play.TapOn("RightFireButtonTex"), "frames 30");
		float health = float.Parse(Get("Player._Ship._Durability"));
		Assert.Equal(101 * health / 200, GUI.Drawn.First(d => d.Content == "PlayerHpBarTex").ScreenRect.width, 2);
		Assert.True(At("TargetHpBarTex").width < 87);
		Assert.Equal(new Rect(210, 65, 25, 25), At("SlowBuffTex"));
		Assert.Equal(new[] { "3", "0" }, GUI.Drawn.Where(d => d.ScreenRect.y == 252).Select(d => d.Content));
		Assert.Equal(new[] { "1", "2" }, GUI.Drawn.Where(d => d.ScreenRect.y == 271 && d.Kind == "label").Select(d => d.Content));
		// Over these frames the banner rises more than 60 pixels, and it is gone two seconds
		// later.
		Assert.True(GUI.Drawn.First(d => d.Content == Banner()).ScreenRect.y < bannerY - 60);
		Do("seconds 2");
		Assert.Null(Banner());

		// With Near moved far away, the radar retargets Far, a pirate frigate at z 14. Moved to z
		// 15.5, Far falls out of reach and the enemy frame is no longer drawn.
		Do("set Near.Transform.position 40,0,40", "frames 2");
		Assert.True(Shows("FrigateTex") && Shows("PirateTex") && !Shows("HolkTex"));
		Do("set Far.Transform.position 0,0,15.5", "frames 2");
		Assert.False(Shows("Textures/Gui/480x320/static_Gui_enemy"));

		// with the player ship reset, the rest of the HUD is still drawn
		SceneManager.SetPlayerShip(null);
		Do("frames 2");
		Assert.True(Shows("pauseTex") && !Shows("PlayerHpBarTex"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SinkingThreeSpanishShipsFoundByRadarCompletesMissionOne()
	{
		Mission(1);
		// Durability 15 lets one broadside sink a Holk. StartMode INACTIVE keeps the ships in
		// place beside the player.
		const string holk = " _Ship.Faction=ENEMY _Ship.OwningCountry=Spain _Ship.StartMode=INACTIVE _Ship.isMissionObjectvie=true _Ship.Durability=15";
		Do("spawn Holk E1 3 0.5" + holk, "spawn Holk E2 -3 0.5" + holk, "frames 2");
		Assert.Equal("Completed: Find the spanish convoy", Banner());
		Do(Play.TapOn("RightFireButtonTex"), "frames 40");
		Assert.Equal("Completed: Sink the spanish convoy ( 1 / 3 )", Banner());
		// The sunk ship's bar reads 0 until the wreck is removed about four seconds later. The
		// radar then moves to E2 at the full 87.
		Assert.Equal(0, At("TargetHpBarTex").width);
		Do("seconds 4");
		Assert.StartsWith("error: no object", Get("E1.Transform.position"));
		Assert.Equal(87, At("TargetHpBarTex").width);
		Do(Play.TapOn("LeftFireButtonTex"), "frames 40");
		Assert.Equal("Completed: Sink the spanish convoy ( 2 / 3 )", Banner());
		Assert.Equal("False", Get("Win Effect.GameObject.active"));
		// The third Holk is spawned half a unit from the player's new spot, and four seconds pass
		// before the right broadside is fired.
		Do("set Player.Transform.position 0,0,12", "spawn Holk E3 3 12.5" + holk, "seconds 4", Play.TapOn("RightFireButtonTex"), "frames 40");
		Assert.Equal("Completed: Sink the spanish convoy ( 3 / 3 )", Banner());
		// Once all three are sunk, every mission 1 objective is complete. The win effect is still
		// off before that and switches on within five seconds.
		Assert.True(GlobalClass.GameDataAccess.Missions[0].Objectives.All(o => o.isCompleted));
		Do("seconds 5");
		Assert.Equal("True", Get("Win Effect.GameObject.active"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseRaisesCameraOverShipIconsAndOrdersAnAllyToEscortOrAttack()
	{
		// Sails are at speed 2, so the player would move. An unchanged position over 30 frames
		// therefore shows that pausing froze it.
		Mission(1, 2);
		Do("spawn Holk Foe 0 40 _Ship.Faction=ENEMY _Ship.StartMode=INACTIVE",
			"spawn Holk Friend -4 2 _Ship.Faction=ALLY _Ship.StartMode=INACTIVE", "frames 2");
		Vector3 battle = Camera.main.transform.position;
		// Pausing sets the time scale to 0 and lifts the camera to height 20. It draws one button
		// per ship, the player first and then the two Holks, plus one overview arrow and a
		// friendly glow on each ship of the player's side.
		Do(Play.TapOn("pauseTex"), "frames 2");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(20, Camera.main.transform.position.y, 3);
		string player = Get("Player.Transform.position");
		Do("frames 30");
		Assert.Equal(player, Get("Player.Transform.position"));
		Assert.Equal(new[] { "PinkiTex", "HolkTex", "HolkTex" }, GUI.Drawn.Where(d => d.Kind == "button" && d.Content != "pauseTex").Select(d => d.Content));
		Assert.Single(GUI.Drawn, d => d.Content == "OverviewArrowTexture");
		Assert.Equal(2, GUI.Drawn.Count(d => d.Content == "FriendlyGlowTex"));

		Rect[] icons = GUI.Drawn.Where(d => d.Kind == "button" && d.Content != "pauseTex").Select(d => d.ScreenRect).ToArray();
		System.Func<Rect, string> tap = r => string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", r.center.x, r.center.y);
		// icons[2] is the ally, and tapping it selects it and opens the orders box. Tapping the
		// player's icon then orders it to escort the player. Tapping the foe's icon orders an
		// attack, which sets its aggro target and PLAYER_PURSUIT mode. Both friendly health bars
		// stay on screen.
		Do(tap(icons[2]), "frames 2");
		Assert.True(Shows("SelectedShipGlowTex") && Shows("Textures/Gui/480x320/StrategyLeftBox480x320"));
		Do(tap(icons[0]), "frames 2");
		Assert.Equal("Player", Get("Friend.AI.escort"));
		Assert.Equal("SelectedIconGuardTex", GUI.Drawn.First(d => d.Kind == "button").Content);
		Do(tap(icons[1]), "frames 2");
		Assert.Equal("Foe", Get("Friend.AI.aggro_target.Target"));
		Assert.Equal("PLAYER_PURSUIT", Mode("Friend"));
		Assert.True(Shows("Textures/Gui/480x320/FightIcon480x320"));
		Rect[] bars = GUI.Drawn.Where(d => d.Content == "PlayerHpBarTex").Select(d => d.ScreenRect).ToArray();
		Assert.Equal(2, bars.Length);
		Assert.All(bars, r => Assert.True(new Rect(0, 0, 480, 320).Contains(r.center)));

		// Unpausing puts the time scale back to 1 and the camera back to its battle height, and
		// the fire buttons return.
		Do(Play.TapOn("pauseTex"), "frames 2");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(battle.y, Camera.main.transform.position.y, 0);
		Assert.True(Shows("LeftFireButtonTex"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SurrenderStopsTimeOffersMultiplierAndLeavesWithObjectivesReset()
	{
		Mission(1);
		// Near, an objective enemy, is already in sight at the start, so objective 0 is complete
		// before surrendering.
		Do("spawn Holk Near 6 6 _Ship.Faction=ENEMY _Ship.StartMode=INACTIVE _Ship.isMissionObjectvie=true", "frames 2");
		Assert.True(GlobalClass.GameDataAccess.Missions[0].Objectives[0].isCompleted);
		Do(Play.TapOn("Textures/Gui/SurrenderIcon"), "frames 2");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shows("Exit mission?") && Shows("Accelerometer multiplier"));
		// A tap at the slider's right end raises the multiplier past 29. Cancel then resumes time
		// and closes the window.
		Rect slider = GUI.Drawn.Last(d => d.Kind == "slider").ScreenRect;
		Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", slider.xMax - 1, slider.center.y), "frames 2");
		Assert.True(float.Parse(Get("Scene Manager.Accelerometer.AccelerationMultiplier")) > 29);
		Do(Play.TapOn("Textures/Mission_Map/Icons/cancel"), "frames 2");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shows("Exit mission?"));

		// OK leaves for the Mission Map and undoes the mission's progress. The objective already
		// completed goes back to not done, and the escort count set just before returns to 0.
		Do(Play.TapOn("Textures/Gui/SurrenderIcon"), "frames 2", "frames 1");
		GlobalClass.GameDataAccess.Missions[0].Objectives[1].EscortFinish = 1;	// as after a docking
		Do(Play.TapOn("Textures/Mission_Map/Icons/ok"), "frames 2");
		Assert.Equal("Mission Map", Play.Scene);
		Assert.False(GlobalClass.GameDataAccess.Missions[0].Objectives[0].isCompleted);
		Assert.Equal(0, GlobalClass.GameDataAccess.Missions[0].Objectives[1].EscortFinish);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OnlyOrdinaryRoutesBreakOffForTargetsDefendersWaitAndStraysReturn()
	{
		Mission(1);
		// W1 holds a docking ship for 2 seconds. Convoy follows the route as WAYPOINT_IMPORTANT
		// and Patrol as WAYPOINT. Lurker is an idle enemy near the route, Guard defends a range of
		// 8 around its spot, and Stray starts outside the mission area at x 75 and is sent back at
		// once.
		Do("spawn Waypoint W1 -10 10 Waypoint.Index=1 Waypoint.WaypointDockTime=2", "spawn Waypoint W2 -10 30 Waypoint.Index=2",
			"spawn Holk Convoy -10 0 _Ship.Faction=ALLY _Ship.StartMode=WAYPOINT_IMPORTANT",
			"spawn Holk Patrol 10 0 _Ship.Faction=ALLY _Ship.StartMode=WAYPOINT",
			"spawn Pinki Lurker 0 25 _Ship.Faction=ENEMY _Ship.StartMode=INACTIVE _Ship.BaseMode=INACTIVE",
			"spawn Holk Guard 30 -10 _Ship.Faction=ENEMY _Ship.StartMode=DEFEND_AREA _Ship.DefendRange=8",
			"spawn Holk Stray 75 0 _Ship.Faction=ENEMY _Ship.StartMode=INACTIVE", "frames 1");
		Assert.Equal("WAYPOINT", Mode("Patrol"));
		Assert.Equal("RETURN_TO_MISSION_AREA", Mode("Stray"));
		// After 150 frames, Patrol has left its route to chase Lurker while Convoy keeps to it.
		// Convoy stops at W1 for the full dock time, then goes INACTIVE near z 28 to 30 after W2.
		Do("frames 150");
		Assert.Equal("PURSUIT", Mode("Patrol"));
		Assert.Equal("Lurker", Get("Patrol.AI.aggro_target.Target"));
		Assert.Equal("WAYPOINT_IMPORTANT", Mode("Convoy"));
		Assert.True(Until(() => Get("Convoy.Transform.position") == "(-10.0, 0.0, 8.1)", 30));
		Do("seconds 1.5");
		Assert.Equal("(-10.0, 0.0, 8.1)", Get("Convoy.Transform.position"));
		Assert.True(Until(() => Mode("Convoy") == "INACTIVE", 600));
		Assert.InRange(Pos("Convoy").z, 28, 30);

		// Guard holds its spot until the player comes within its range. At z -3 the player is 7
		// units away, and Guard switches to unlimited pursuit at speed 1.6. Stray has turned back
		// and gone INACTIVE between x 60 and 70.
		Assert.Equal("DEFEND_AREA", Mode("Guard"));
		Assert.Equal("(30.0, 0.0, -9.9)", Get("Guard.Transform.position"));
		Do("set Player.Transform.position 30,0,-3", "frames 2");
		Assert.Equal("PURSUIT_NO_RANGE_LIMIT", Mode("Guard"));
		Assert.Equal("1.6", Get("Guard._Ship.MovementSpeed"));
		Assert.Equal("INACTIVE", Mode("Stray"));
		Assert.InRange(Pos("Stray").x, 60, 70);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscortsKeepStationAndGuardTheirChargeAndShipsSteerOffCollisions()
	{
		Mission(1);
		Do("spawn Holk Merchant -10 0 _Ship.Faction=ALLY _Ship.StartMode=INACTIVE _Ship.BaseMode=INACTIVE",
			"spawn Pinki Guardian -14 -4 _Ship.Faction=ALLY _Ship.StartMode=ESCORT _Ship.DefaultEscort=Merchant", "frames 30");
		// With its charge standing still, Guardian keeps station at speed 0.
		Assert.Equal("ESCORT", Mode("Guardian"));
		Assert.Equal("0", Get("Guardian._Ship.MovementSpeed"));
		Do("spawn Pinki Wingman -8 -3 _Ship.Faction=ALLY _Ship.StartMode=ESCORT _Ship.DefaultEscort=Merchant Transform.eulerAngles=0,90,0", "frames 2");
		Assert.True(float.Parse(Get("Wingman._Ship._TurnValue")) < 0);	// in formation, its charge behind to port: it turns left
		// An enemy 18 units ahead of Merchant draws Guardian off into pursuit at speed 2.
		Do("spawn Holk Pirate -10 18 _Ship.Faction=ENEMY _Ship.StartMode=INACTIVE _Ship.BaseMode=INACTIVE", "frames 3");
		Assert.Equal("PURSUIT", Mode("Guardian"));
		Assert.Equal("Pirate", Get("Guardian.AI.aggro_target.Target"));
		Assert.Equal("2", Get("Guardian._Ship.MovementSpeed"));

		// Runner soon reports blocked on its way south. While blocked it holds its place at speed
		// 0 but keeps turning. Once clear it moves again at 1.6.
		Do("spawn Waypoint W -0.5 -20 Waypoint.Index=1", "spawn Holk Runner 0 8 _Ship.Faction=ALLY _Ship.StartMode=WAYPOINT_IMPORTANT Transform.eulerAngles=0,180,0");
		Assert.True(Until(() => Get("Runner.ShipToShipCollider.blocked") == "True", 200));
		string at = Get("Runner.Transform.position"), heading = Get("Runner.Transform.eulerAngles");
		Do("frames 10");
		Assert.Equal(at, Get("Runner.Transform.position"));
		Assert.NotEqual(heading, Get("Runner.Transform.eulerAngles"));
		Assert.Equal("0", Get("Runner._Ship.MovementSpeed"));
		Assert.True(Until(() => Get("Runner.ShipToShipCollider.blocked") == "False", 200));
		Assert.Equal("1.6", Get("Runner._Ship.MovementSpeed"));

		// a rock's trigger volume off the bow holds the block until the ship has turned off it
		Do("spawn Holk Moored 20 0 _Ship.Faction=ALLY _Ship.StartMode=INACTIVE _Ship.BaseMode=INACTIVE", "frames 1", "new Rock 20 0 1.3", "add Rock SphereCollider",
			"set Rock.SphereCollider.isTrigger true", "set Rock.GameObject.layer 15", "frames 2");
		Assert.Equal("True", Get("Moored.ShipToShipCollider.blocked"));
		Assert.True(Until(() => Get("Moored.ShipToShipCollider.blocked") == "False", 200));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TriggersAndSpawnerWakeTheirShipsWhenTheRightShipComesNear()
	{
		Mission(1);
		// Each waker targets a sleeping ship. Trigger wakes Sleeper when Player comes within 8.
		// Gate wakes Raider when Player or Scout comes within 6. Cove's Spawner switches Ambush on
		// when a ship comes within 10. Sixty frames with nobody near change nothing.
		Do("spawn Pinki Scout -20 -20 _Ship.Faction=ALLY _Ship.StartMode=INACTIVE _Ship.BaseMode=INACTIVE",
			"spawn Holk Sleeper 0 40 _Ship.Faction=ENEMY _Ship.enabled=false", "new Trigger 0 0 20", "add Trigger ActivationTrigger",
			"set Trigger.ActivationTrigger.ActivationRange 8", "set Trigger.ActivationTrigger.ActivatedBy Player", "set Trigger.ActivationTrigger.ShipsToActivate Sleeper",
			"spawn Holk Raider -40 40 _Ship.Faction=ENEMY _Ship.enabled=false", "new Gate -40 0 20", "add Gate MultiActivationTrigger",
			"set Gate.MultiActivationTrigger.ActivationRange 6", "set Gate.MultiActivationTrigger.ActivatedBy Player;Scout", "set Gate.MultiActivationTrigger.ShipsToActivate Raider",
			"spawn Holk Ambush 40 40 _Ship.Faction=ENEMY GameObject.active=false", "new Cove 40 0 20", "add Cove Spawner",
			"set Cove.Spawner.ObjectsToSpawn Ambush", "set Cove.Spawner.ActivationRange 10", "frames 60");
		Assert.Equal("False", Get("Sleeper._Ship.enabled"));
		Assert.Equal(new Vector3(0, 0, 40), Pos("Sleeper"));
		// At z 13 the player is 7 units from Trigger, which enables Sleeper and removes itself.
		Do("set Player.Transform.position 0,0,13", "frames 2");
		Assert.Equal("True", Get("Sleeper._Ship.enabled"));
		Assert.StartsWith("error: no object", Get("Trigger.Transform.position"));
		Assert.Equal("False", Get("Raider._Ship.enabled"));
		// Scout is listed in the gate, and 4 units away it wakes Raider. At 8 units from Cove it
		// has Ambush switched on within 2.1 seconds. All three ships then pursue, and Sleeper
		// leaves its place.
		Do("set Scout.Transform.position -40,0,16", "frames 2");
		Assert.Equal("True", Get("Raider._Ship.enabled"));
		Assert.Equal("False", Get("Ambush.GameObject.active"));
		Do("set Scout.Transform.position 40,0,12", "seconds 2.1");
		Assert.Equal("True", Get("Ambush.GameObject.active"));
		Do("frames 30");
		Assert.All(new[] { "Sleeper", "Raider", "Ambush" }, s => Assert.StartsWith("PURSUIT", Mode(s)));
		Assert.NotEqual(new Vector3(0, 0, 40), Pos("Sleeper"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GroupTurnsOnItsTargetAndWavesComeWhileAShipDocks()
	{
		Mission(12);
		// Bait sits 10 units from G1, so both enemies first aim at it rather than at their
		// AggroTarget. G1's group lists G3 and G2. G3 is sunk at once and is gone before the
		// player arrives.
		Do("spawn Pinki Bait -30 -40 _Ship.Faction=ALLY _Ship.StartMode=INACTIVE _Ship.BaseMode=INACTIVE",
			"spawn Holk G1 -30 -30 _Ship.Faction=ENEMY", "spawn Holk G2 -40 -30 _Ship.Faction=ENEMY", "add G1 GroupAI", "add G2 GroupAI",
			"set G1.GroupAI.AggroTarget Player", "set G2.GroupAI.AggroTarget Player", "spawn Holk G3 -50 -30 _Ship.Faction=ENEMY", "add G3 GroupAI", "set G3.GroupAI.AggroTarget Player",
			"set G1.GroupAI.MyGroup G3;G2", "frames 2");
		Assert.All(new[] { "G1", "G2" }, g => Assert.Equal("Bait", Get(g + ".AI.aggro_target.Target")));
		GameObject.Find("G3").GetComponent<_Ship>().ApplyDamage(1000, ShipFaction.PLAYER, null);	// a member sunk and gone before the target comes near
		Do("seconds 4.1");
		// Moving the player to 12 units from G1 turns the group onto it. Both ships pursue the
		// player, and G2's GroupAI is switched off.
		Do("set Player.Transform.position -30,0,-18", "frames 2");
		Assert.All(new[] { "G1", "G2" }, g => Assert.Equal("Player", Get(g + ".AI.aggro_target.Target")));
		Assert.All(new[] { "G1", "G2" }, g => Assert.Equal("PURSUIT", Mode(g)));
		Assert.Equal("False", Get("G2.GroupAI.enabled"));

		// The object named Holk is made an enemy before the waves copy it. When Trader docks at
		// Dock, Dock's `t` is set. After 1.1 seconds the first wave of one ship is out, and four
		// seconds later the second adds two, three in all. Spawned ships are mission objectives
		// with 2 incendiary shots and an AI.
		Do("set Holk._Ship.Faction ENEMY", "spawn Waypoint Dock 20 6 Waypoint.Index=1 Waypoint.WaypointDockTime=10", "add Dock WaypointWaveSpawner",
			"set Dock.WaypointWaveSpawner.FirstSpawnObject Holk", "set Dock.WaypointWaveSpawner.FirstSpawnPositions 40,0,40",
			"set Dock.WaypointWaveSpawner.SecondSpawnObject Holk;Holk", "set Dock.WaypointWaveSpawner.SecondSpawnPositions 0,0,50;5,0,50",
			"spawn Holk Trader 20 0 _Ship.Faction=ALLY _Ship.StartMode=WAYPOINT_IMPORTANT");
		// Counts the lines in the ships listing that are enemy clones of Holk, which are the
		// waves' copies.
		System.Func<int> waves = () => Do("ships").Split('\n').Count(l => l.StartsWith("Holk(Clone) ENEMY"));
		Assert.True(Until(() => Get("Dock.Waypoint.t") != "null", 150));
		Do("seconds 1.1");
		Assert.Equal(1, waves());
		Do("seconds 4");
		Assert.Equal(3, waves());
		_Ship wave = UnityEngine.Object.FindObjectsOfType(typeof(_Ship)).Cast<_Ship>().First(x => x.name == "Holk(Clone)");
		Assert.True(wave.isMissionObjectvie && wave.IncedinaryAmmo == 2 && wave.ai != null);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SurvivorsBarrelsFromWrecksAndWaypointTicksCountAsCollected()
	{
		Mission(3);
		Objectives collect = GlobalClass.GameDataAccess.Missions[2].Objectives[1];
		// S1 and S2 lie near the player and are picked up. Adrift, 20 units off, is not, so the
		// count is 2 of 6.
		Do("spawn Item S1 1 2.5", "spawn Item S2 -2 1", "spawn Item Adrift 20 20", "frames 40");
		Assert.Equal("Completed: Collect resources ( 2 / 6 )", Banner());
		// Sinking the Pinki adds nothing by itself. Once the player sails onto the wreck 4.2
		// seconds later, the items left there raise the count to 4 or 5, and the banner follows.
		Do("seconds 4", "spawn Pinki Wreck 2.6 0.5 _Ship.Faction=ENEMY _Ship.StartMode=INACTIVE _Ship.isMissionObjectvie=true _Ship.Durability=15", "frames 2", Play.TapOn("RightFireButtonTex"));
		Assert.True(Until(() => Get("Wreck._Ship.destroyed") == "True", 30));
		Assert.Equal(2, collect.ItemsCollected);
		Do("seconds 4.2", "set Player.Transform.position 2.6,0,0.5", "frames 30");
		Assert.InRange(collect.ItemsCollected, 4, 5);
		Assert.Equal("Completed: Collect resources ( " + collect.ItemsCollected + " / 6 )", Banner());

		// While Rescuer docks at Port, the waypoint adds Resource items until the count reaches 6
		// and the objective completes. The other objective and the far item are untouched.
		Do("spawn Waypoint Port -8 6 Waypoint.Index=1 Waypoint.WaypointDockTime=10", "add Port WaypointWithCollectibleItems",
			"set Port.WaypointWithCollectibleItems.TickItemName Resource", "spawn Holk Rescuer -8 0 _Ship.Faction=ALLY _Ship.StartMode=WAYPOINT_IMPORTANT");
		Assert.True(Until(() => collect.isCompleted, 300));
		Assert.Equal(6, collect.ItemsCollected);
		Assert.False(GlobalClass.GameDataAccess.Missions[2].Objectives[0].isCompleted);
		Assert.Equal("True", Get("Adrift.CollectableItem.active"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscortedShipsDockingCompleteTheMissionAndLossesWarn()
	{
		Mission(5);
		Objectives escort = GlobalClass.GameDataAccess.Missions[4].Objectives[0];
		const string convoy = " _Ship.Faction=ALLY _Ship.StartMode=WAYPOINT_IMPORTANT _Ship.isMissionObjectvie=true";
		// Lost is an allied objective ship and Bystander an ordinary ally, and the player's
		// broadsides sink both. Only Lost counts, and the banner warns. One loss does not yet set
		// the objective-ally-destroyed flag.
		Do("spawn Holk Lost 3 0.5 _Ship.Faction=ALLY _Ship.StartMode=INACTIVE _Ship.isMissionObjectvie=true _Ship.Durability=15",
			"spawn Holk Bystander -3 0.5 _Ship.Faction=ALLY _Ship.StartMode=INACTIVE _Ship.Durability=15", "frames 2",
			Play.TapOn("RightFireButtonTex"), "frames 1", Play.TapOn("LeftFireButtonTex"), "frames 40");
		Assert.Equal("Warning: Escorted ship destroyed", Banner());
		Assert.Equal("True", Get("Bystander._Ship.destroyed"));
		Assert.Equal(1, escort.CurrentlyDestroyedObjects);
		Assert.False(GUIComponent().isObjectiveAllyDestroyed);
		// an enemy of the escorted type sunk is no ally lost
		Do("seconds 8", "spawn Holk Raider 3 0.5 _Ship.Faction=ENEMY _Ship.StartMode=INACTIVE _Ship.isMissionObjectvie=true _Ship.Durability=15", "frames 2", Play.TapOn("RightFireButtonTex"), "frames 40");
		Assert.Equal("True", Get("Raider._Ship.destroyed"));
		Assert.Equal(1, escort.CurrentlyDestroyedObjects);

		// Docking C1 at a mission waypoint raises EscortFinish to 1 and shows a banner, but does
		// not complete the objective. C2, coming from the north, docks second and completes it.
		// The win effect follows 5.1 seconds later.
		Do("spawn Waypoint Port -10 12 Waypoint.Index=1 Waypoint.isMissionWaypoint=true", "spawn Holk C1 -10 6" + convoy, "frames 150");
		Assert.Equal("Completed: Allied ship docked in port", Banner());
		Assert.Equal(1, escort.EscortFinish);
		Assert.False(escort.isCompleted);
		Do("spawn Holk C2 -10 18" + convoy + " Transform.eulerAngles=0,180,0");
		Assert.True(Until(() => escort.isCompleted, 150));
		Do("seconds 5.1");
		Assert.Equal("True", Get("Win Effect.GameObject.active"));
		Assert.Empty(Engine.Errors);

		// a docking advances escort objectives only: mission 7 asks for a frigate sunk
		Mission(7);
		// The same docking in mission 7 leaves the convoy ship INACTIVE and the sink objective
		// open.
		Do("spawn Waypoint Port -10 12 Waypoint.Index=1 Waypoint.isMissionWaypoint=true", "spawn Holk C1 -10 6" + convoy, "frames 150");
		Assert.Equal("INACTIVE", Mode("C1"));
		Assert.False(GlobalClass.GameDataAccess.Missions[6].Objectives[0].isCompleted);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnyTypeDestroyObjectiveCountsOnlyObjectiveEnemies()
	{
		Mission(8);
		Objectives destroy = GlobalClass.GameDataAccess.Missions[7].Objectives[0];
		// Target, an objective enemy, counts. Extra is sunk by the same volleys but is not an
		// objective, so the count is 1 of 3, and Other later makes it 2.
		Do("spawn Pinki Target 2.8 0.5 _Ship.Faction=ENEMY _Ship.StartMode=INACTIVE _Ship.isMissionObjectvie=true _Ship.Durability=15",
			"spawn Pinki Extra -2.8 0.5 _Ship.Faction=ENEMY _Ship.StartMode=INACTIVE _Ship.Durability=15", "frames 2",
			Play.TapOn("RightFireButtonTex"), "frames 1", Play.TapOn("LeftFireButtonTex"), "frames 40");
		Assert.Equal("True", Get("Extra._Ship.destroyed"));
		Assert.Equal("Completed: Sink the pirate ships ( 1 / 3 )", Banner());
		Do("set Player.Transform.position 0,0,15", "spawn Holk Other 3.2 15.5 _Ship.Faction=ENEMY _Ship.StartMode=INACTIVE _Ship.isMissionObjectvie=true _Ship.Durability=15", "seconds 8", Play.TapOn("RightFireButtonTex"), "frames 40");
		Assert.Equal("Completed: Sink the pirate ships ( 2 / 3 )", Banner());
		Assert.False(destroy.isCompleted);
		// an allied mission ship lost is no enemy sunk
		Do("seconds 8", "spawn Pinki Friend -2.8 15.5 _Ship.Faction=ALLY _Ship.StartMode=INACTIVE _Ship.isMissionObjectvie=true _Ship.Durability=15", "frames 2", Play.TapOn("LeftFireButtonTex"), "frames 40");
		Assert.Equal("True", Get("Friend._Ship.destroyed"));
		Assert.Equal(2, destroy.CurrentlyDestroyedObjects);
		// a destroyed manager, as at a scene change, counts nothing more
		UnityEngine.Object.Destroy(SceneManager.Mission);
		// With SceneManager.Mission destroyed, sinking an objective enemy leaves the count at 2.
		Do("seconds 8", "spawn Pinki Last 3.2 15.5 _Ship.Faction=ENEMY _Ship.StartMode=INACTIVE _Ship.isMissionObjectvie=true _Ship.Durability=15", "frames 2", Play.TapOn("RightFireButtonTex"), "frames 40");
		Assert.Equal("True", Get("Last._Ship.destroyed"));
		Assert.Equal(2, destroy.CurrentlyDestroyedObjects);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Finds the scene's Gui component so its flags can be read.
	/// </summary>
	static Gui GUIComponent() { return (Gui)UnityEngine.Object.FindObjectOfType(typeof(Gui)); }
}
