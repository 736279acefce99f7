/*
 * Plays whole missions by feeding the Play host command strings ("frames", "seconds", "tilt",
 * "tap", "key", "spawn", "get") and reading back GUI.Drawn, Engine.Objects and fields on _Ship.
 * Most tests begin with Battle, which leaves the player at the HUD with time running, and the
 * helpers below find ships and drawn GUI content by name. Timings are checked on both sides of a
 * threshold, such as 2.9 and 3.1 seconds, so each test fixes when an event happens and not only
 * that it happens. Every test finishes by requiring Engine.Errors to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The dialogue, sailing, gunnery, mission completion and failure, played through the host's
// mission scenes and prefabs, then the ship rules they rest on: damage levels, fire ticks, chain shot, reload.
public class MissionPlayTests
{
	/// <summary>
	/// GUI content strings that Play.TapOn and Shows look up; they are matched exactly against
	/// GUI.Drawn entries.
	/// </summary>
	const string Ok = "Textures/Mission_Map/Icons/ok", Skip = "Textures/GUI/Dialogs/SKIP";
	const string Next = "Textures/GUI/Dialogs/NEXT", Previous = "Textures/GUI/Dialogs/PREW";
	// a still Holk abeam to starboard, where a right broadside from the freshly started player lands
	const string Target = "spawn Holk Target 4 1 _Ship.Faction=NEUTRAL _Ship.OwningCountry=Spain _Ship.MovementSpeed=0";

	static _Ship Ship(string name) { return GameObject.Find(name).GetComponent<_Ship>(); }
	/// <summary>
	/// Shows matches anything drawn, but Button matches only drawn buttons, so together they tell a
	/// visible but unusable control from a tappable one.
	/// </summary>
	static bool Shows(string content) { return GUI.Drawn.Any(d => d.Content == content); }
	static bool Button(string content) { return GUI.Drawn.Any(d => d.Kind == "button" && d.Content == content); }
	/// <summary>
	/// Spawned instances carry the "(Clone)" suffix, so Count("Cannonball(Clone)") counts live
	/// projectiles and not the prefab.
	/// </summary>
	static int Count(string name) { return Engine.Objects.Count(g => g.name == name); }

	/// <summary>Starts the scene unpaused and skips its dialogue and ship information, as a player does.</summary>
	static string Battle(string scene = "Mission_I")
	{
		// Pause is a static flag, so it is cleared before each start in case an earlier test left
		// it set.
		GlobalClass.isPause = false;
		// The returned directory holds this run's save file; the completion test points
		// Application.persistentDataPath at it to reload what the win wrote.
		string dir = Play.Start(scene);
		Play.Do("frames 2");
		Play.Do(Play.TapOn(Skip), "frames 2");
		// Conditional because some missions, for example Mission_2, have no ship information panel
		// after the dialogue.
		if (Shows(Ok)) Play.Do(Play.TapOn(Ok), "frames 2");
		return dir;
	}

	[Fact]
	public void DialogueHoldsTimeMovesThroughLinesThenShipInformationOrStraightToHud()
	{
		Play.Start("Mission_I");
		Play.Do("frames 2");
		// A timeScale of 0 means the world stays frozen for as long as the dialogue is open.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shows("Three Spanish ships portside!"));
		string next = Play.TapOn(Next), previous = Play.TapOn(Previous);
		// Two nexts reach the third line; a single frame between taps is enough for each tap to
		// register.
		Play.Do(next, "frames 1", next, "frames 2");
		Assert.True(Shows("Yes Sir! All hands on deck! Prepare for combat!"));
		// The first label drawn is checked because the text of this line is long and only its
		// start is fixed.
		Assert.StartsWith("They are spanish trade ships", GUI.Drawn.First(d => d.Kind == "label").Content);
		// one back: the line before the current one returns to the other panel
		Play.Do(previous, "frames 2");
		Assert.True(Shows("Three Spanish ships portside!") && !Shows("Yes Sir! All hands on deck! Prepare for combat!"));
		Play.Do(previous, "frames 2");
		Assert.True(Shows("Three Spanish ships portside!"));
		Play.Do(previous, "frames 2");
		// After three backs the dialogue is at its first line, and no "They are…" text is drawn
		// there.
		Assert.DoesNotContain(GUI.Drawn, d => d.Content.StartsWith("They are"));
		Play.Do(Play.TapOn(Skip), "frames 2");
		Assert.True(Shows("Textures/ShipInformation/SD/Pinki"));
		Assert.Equal(0, Time.timeScale);
		Play.Do(Play.TapOn(Ok), "frames 2");
		// Only pressing Ok on the ship information releases time, so timeScale becomes 1 and the
		// fire buttons appear.
		Assert.Equal(1, Time.timeScale);
		Assert.True(Button("RightFireButtonTex"));

		// mission 2 has no ship information: the last line's next goes straight to the HUD
		Play.Start("Mission_2");
		Play.Do("frames 2");
		next = Play.TapOn(Next);
		Play.Do(next, "frames 1", next, "frames 1", next, "frames 2");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Button("RightFireButtonTex"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TiltSteersAndRollsTheShipSliderSetsSpeedCameraFollowsAndShakes()
	{
		Battle();
		_Ship player = Ship("Player");
		Transform model = player.transform.Find("Model"), cam = Camera.main.transform;
		Play.Do("tilt 0.09", "frames 15");
		// A tilt of 0.09 held for 15 frames leaves the heading at 0, so a tilt this small does not
		// steer.
		Assert.Equal(0, player.transform.eulerAngles.y, 3);
		// Android: the turn is -tilt times 2, so a tilt of 0.3 turns to port at 0.6 and rolls 9 degrees
		Play.Do("tilt 0.3", "frames 30");
		Assert.InRange(player.transform.eulerAngles.y, 330, 345);
		Assert.Equal(9, model.localRotation.eulerAngles.z, 1);
		// holding that heading, the camera comes round behind the ship
		Play.Do("tilt 0", "seconds 5");
		Vector3 ahead = player.transform.position - cam.position;
		ahead.y = 0;
		Assert.InRange(Vector3.Angle(ahead, player.transform.forward), 0, 5);
		Play.Do("tilt -0.3", "frames 60");
		Assert.InRange(player.transform.eulerAngles.y, 15, 30);
		Assert.Equal(351, model.localRotation.eulerAngles.z, 1);

		// The tap at 25,139 lands on the speed slider and sets MovementSpeed to 1.
		Play.Do("tilt 0", "tap 25 139", "frames 2");
		Assert.Equal(1, player.MovementSpeed, 1);
		Vector3 from = player.transform.position;
		Play.Do("frames 30");
		// At the 30 FPS asserted below, 30 frames is one second, so a speed of 1 covers about 1
		// unit.
		Assert.Equal(1, Vector3.Distance(from, player.transform.position), 1);
		Assert.InRange(Vector3.Distance(cam.position, player.transform.position), 6, 10);
		// The ship sits in a band of screen x from 200 to 280, which checks the camera's framing
		// as well as its distance.
		Assert.InRange(Camera.main.WorldToScreenPoint(player.transform.position).x, 200, 280);

		Play.Do(Play.TapOn("RightFireButtonTex"), "frames 5");
		Assert.NotEqual("0", Play.Do("get Main Camera.StandardCamera.shakeForce"));
		Assert.StartsWith("30.00 FPS", Play.Do("get FPS.GUIText.text"));
		// the shake swings back and comes to rest
		Play.Do("seconds 2");
		// The shake has settled to exactly 0 after two seconds, and one frame later it is still 0,
		// so it does not start again.
		Assert.Equal(0f, (float)Host.Commands.Get("Main Camera.StandardCamera.shakeForce"));
		Play.Do("frames 1");
		Assert.Equal(0f, (float)Host.Commands.Get("Main Camera.StandardCamera.shakeForce"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HudBroadsidesWithChosenAmmoHitAShipAbeamOrSplashAndCountSpecialShots()
	{
		Battle();
		// Tapping HalfSailsTex selects chain ammunition before the right broadside, and Target
		// spawns at x 4 on the starboard side.
		Play.Do(Target, "frames 1", Play.TapOn("HalfSailsTex"), "frames 1", Play.TapOn("RightFireButtonTex"), "frames 1");
		_Ship player = Ship("Player"), target = Ship("Target");
		Assert.Equal(0, player._RightCannonsLoaded);
		Assert.Equal(1, player._SailBreakerAmmo);
		// Three standard balls and one chain ball: the chosen special ammo replaces one ball in
		// the broadside.
		Assert.Equal(3, Count("Cannonball(Clone)"));
		Assert.Equal(1, Count("ChainCannonball(Clone)"));
		// Every ball is at x greater than 1 one frame after firing, so the broadside goes to
		// starboard, toward the target.
		Assert.All(Engine.Objects.Where(g => g.tag == "Cannonball"), b => Assert.True(b.transform.position.x > 1));
		// The chain button is still drawn but cannot be tapped while its timer runs; 30 frames
		// later it is a button again.
		Assert.True(Shows("HalfSailsOnTex") && !Button("HalfSailsOnTex"));
		Play.Do("frames 30");
		Assert.True(Button("HalfSailsOnTex"));
		// The "1" on screen is the chain shot count left after one was fired.
		Assert.True(Shows("1"));
		Assert.InRange(target.HealthPercenate, 0.8f, 0.9f);
		Assert.True(target._sailsDamaged);
		Assert.NotEqual("", target.transform.Find("DamageText").GetComponent<TextMesh>().text);
		Assert.Equal(0, Count("Cannonball(Clone)") + Count("ChainCannonball(Clone)"));
		// All four balls have hit: none remains and four explosions exist.
		Assert.Equal(4, Count("Explosion(Clone)"));

		// incendiary to port, where no ship is: the balls fall into the water
		Play.Do(Play.TapOn("NoSailsTex"), "frames 1", Play.TapOn("LeftFireButtonTex"), "frames 1");
		Assert.Equal(1, player._IncedinaryAmmo);
		Assert.Equal(1, Count("FireCannonball(Clone)"));
		Play.Do("frames 50");
		// Each of the four balls makes one splash when it reaches the water.
		Assert.Equal(4, Count("Splash(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void KeyFCompletesWinBoxOkFadesUnlocksSavesAndLoadsStoryOrCreditsAfterTheLast()
	{
		string dir = Battle();
		// Key F completes the mission. At 4.9 seconds the HUD is still up; by 5.1 seconds the win
		// box has replaced it.
		Play.Do("key F", "seconds 4.9");
		Assert.True(Button("RightFireButtonTex"));
		Play.Do("seconds 0.2");
		Assert.False(Shows("RightFireButtonTex"));
		Assert.True(Shows("Textures/Gui/Win/boxSD"));
		Assert.Contains(GUI.Drawn, d => d.Content.StartsWith("After defeating the spanish convoy"));
		// Winning stops the player's ship.
		Assert.Equal(0, Ship("Player").MovementSpeed);
		Play.Do(Play.TapOn("Textures/Gui/Win/buttonOffSD"), "frames 30");
		Assert.True(Camera.main.GetComponent<CameraFade>().currentColor.a > 0.25f);
		Assert.True(Shows("fadeTexture"));
		// The in-memory data is cleared before the load, so the statuses checked next can only
		// come from the file that the win saved.
		GlobalClass.GameDataAccess = null;
		Application.persistentDataPath = dir;
		GlobalClass.LoadGame();
		// Completing mission 0 unlocks mission 1.
		Assert.Equal(MissionStatus.COMPLETED, GlobalClass.GameDataAccess.Missions[0].CurrentStatus);
		Assert.Equal(MissionStatus.AVAILABLE, GlobalClass.GameDataAccess.Missions[1].CurrentStatus);
		Play.Do("seconds 1.1");
		// The Story scene loads about a second after the fade, 30 frames plus 1.1 seconds after
		// the tap.
		Assert.Equal("Story", Play.Scene);

		Battle("Mission_20");
		Play.Do("key F", "seconds 5.1");
		Play.Do(Play.TapOn("Textures/Gui/Win/buttonOffSD"), "seconds 2.1");
		// Mission_20 is the last mission, so winning it goes to Credits and not to Story.
		Assert.Equal("Credits", Play.Scene);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SunkPlayerOrLostAlliesShowFailureAfterThreeSecondsAndResetObjectives()
	{
		Battle();
		Objectives sink = GlobalClass.GameDataAccess.Missions[0].Objectives[1];
		// A nonzero counter is set before the failure so that the reset to 0 can be seen.
		sink.CurrentlyDestroyedObjects = 2;
		Ship("Player").ApplyDamage(500, ShipFaction.ENEMY, null);
		// The failure message appears between 2.9 and 3.1 seconds after the sinking, not at once.
		Play.Do("seconds 2.9");
		Assert.False(Shows("Your ship has been sunk. Would you like to try again?"));
		Play.Do("seconds 0.2");
		Assert.True(Shows("Your ship has been sunk. Would you like to try again?"));
		Play.Do(Play.TapOn(Ok), "frames 1");
		// Ok retries through the Loading scene and sets the objective's destroyed count back to 0.
		Assert.Equal("Loading", Play.Scene);
		Assert.Equal(0, sink.CurrentlyDestroyedObjects);

		Battle();
		sink = GlobalClass.GameDataAccess.Missions[0].Objectives[1];
		sink.CurrentlyDestroyedObjects = 3;
		// Key D takes the lost-allies path. The message has the same three-second delay, and
		// cancel leads to Main Menu.
		Play.Do("key D", "seconds 3.1");
		Assert.True(Shows("You lost too many allied ships. Would you like to try again?"));
		Play.Do(Play.TapOn("Textures/Mission_Map/Icons/cancel"), "frames 1");
		Assert.Equal("Main Menu", Play.Scene);
		// The destroyed count is set to 3 before key D, yet the objective is not completed.
		Assert.False(sink.isCompleted);
		Assert.Empty(Engine.Errors);

		// the player's ship changed: the former one sinking sinks no player
		Battle();
		// Spawning another ship with PLAYER faction makes it the player's ship, so sinking
		// "Player" afterwards brings up no failure.
		Play.Do("spawn Pinki Flagship -10 -10 _Ship.Faction=PLAYER", "frames 2");
		Ship("Player").ApplyDamage(500, ShipFaction.ENEMY, null);
		Play.Do("seconds 3.1");
		Assert.False(Shows("Your ship has been sunk. Would you like to try again?"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DamageLevelsColourTheTextSwapHullTexturesLightFireDropDecalsAndSinkWithDebris()
	{
		Battle();
		Play.Do(Target, "frames 1");
		_Ship target = Ship("Target");
		int sunk = 0;
		target.OnShipDestroyed += s => sunk++;
		Renderer hull = target.transform.Find("Model/Hull").renderer;
		TextMesh text = target.transform.Find("DamageText").GetComponent<TextMesh>();
		// Hull and sails both start on the undamaged Spanish texture, chosen from OwningCountry.
		Assert.Equal("Textures/Ships/Holk/holk-diffuse-spain", hull.material.mainTexture.name);
		Assert.Equal("Textures/Ships/Holk/holk-diffuse-spain", target.transform.Find("Model/Hull/Sails").renderer.material.mainTexture.name);
		target.ApplyDamage(60, ShipFaction.PLAYER, null);
		Assert.Equal(Color.green, text.renderer.material.color);
		target.ApplyDamage(60, ShipFaction.PLAYER, null);
		// The damage text shows the total damage taken, 60 plus 60, and its colour goes from green
		// to yellow as the total grows.
		Assert.Equal("120", text.text);
		Assert.Equal(Color.yellow, text.renderer.material.color);
		Assert.Equal(DamageLevel.NoDamage, target._ShipDamageLevel);
		Assert.Equal(0, Count("Barrel(Clone)"));

		// 0.4 of the durability left is half damage
		target.ApplyDamage(60, ShipFaction.PLAYER, null);
		Assert.Equal(Color.red, text.renderer.material.color);
		Assert.Equal("Textures/Ships/Holk/holk-40-spain", hull.material.mainTexture.name);
		Assert.True(target.transform.Find("Model/Hull/SmallShipFire").gameObject.active);
		Assert.Equal(1, Count("Barrel(Clone)"));
		Play.Do("seconds 1.5");
		GameObject barrel = GameObject.Find("Barrel(Clone)");
		// After 1.5 seconds the barrel has moved outward past x 4.4 and dropped below y 0.5, so it
		// falls and is not left at the hull.
		Assert.True(barrel.transform.position.x > 4.4f && barrel.transform.position.y < 0.5f);

		// 120 more brings the total to 300, which is Destroyed. That adds two more barrels, for 3
		// in all, and six pieces of debris.
		target.ApplyDamage(120, ShipFaction.PLAYER, null);
		Assert.Equal(DamageLevel.Destroyed, target._ShipDamageLevel);
		Assert.Equal("Textures/Ships/Holk/holk-100-spain", hull.material.mainTexture.name);
		Assert.Equal(3, Count("Barrel(Clone)"));
		Assert.Equal(6, Count("Debris(Clone)"));
		target.ApplyDamage(10, ShipFaction.PLAYER, null);	// the wreck hit again
		// A wreck that is hit again does not raise OnShipDestroyed a second time.
		Assert.Equal(1, sunk);
		Play.Do("seconds 2");
		Assert.Equal(0, Count("Debris(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void IncendiaryHitBurnsFourTicksOneASecond()
	{
		Battle();
		Play.Do(Target, "frames 1");
		_Ship target = Ship("Target");
		// 10 on impact with a burn of 5 for 4 ticks: 10 of 300 gives 0.9667, then four ticks bring
		// it to 30 of 300, which is 0.9.
		target.ApplyDamage(10, ShipFaction.PLAYER, 5, 4, null);
		Assert.True(target._onFire);
		Play.Do("seconds 0.9");
		// After 0.9 seconds no tick has landed, so the first tick comes one second after the hit.
		Assert.Equal(0.9667f, target.HealthPercenate, 3);
		Play.Do("seconds 3.2");
		Assert.Equal(0.9f, target.HealthPercenate, 3);
		// After four ticks, at 4.1 seconds, the fire is still on; by 5.1 seconds it has gone out
		// with no more damage.
		Assert.True(target._onFire);
		Play.Do("seconds 1");
		Assert.Equal(0.9f, target.HealthPercenate, 3);
		Assert.False(target._onFire);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChainShotHalvesASailingShipsSpeedForSixSeconds()
	{
		Battle();
		Play.Do("spawn Holk Sailer 6 0 _Ship.Faction=NEUTRAL", "frames 1");
		_Ship ship = Ship("Sailer");
		// A chain hit with a duration of 6 halves the speed, from 1.6 to 0.8, and the ship covers
		// about 0.8 in one second.
		ship.ApplyDamage(10, ShipFaction.PLAYER, 6f, null);
		Assert.Equal(0.8f, ship.MovementSpeed, 3);
		Vector3 from = ship.transform.position;
		Play.Do("seconds 1");
		Assert.Equal(0.8f, Vector3.Distance(from, ship.transform.position), 1);
		Play.Do("seconds 4.8");
		Assert.True(ship._sailsDamaged);
		Play.Do("seconds 0.3");
		// The sails are still damaged at 5.8 seconds and repaired by 6.1, when the speed goes back
		// to 1.6.
		Assert.False(ship._sailsDamaged);
		Assert.Equal(1.6f, ship.MovementSpeed, 3);

		// sails struck with no change delay take effect at once, and a chain shot does not set them again
		Play.Do("spawn Holk Anchored -6 0 _Ship.Faction=NEUTRAL _Ship.SailChangeDelay=0", "frames 1");
		_Ship anchored = Ship("Anchored");
		// With a SailChangeDelay of 0 the stopped sails take effect on the next frame.
		Assert.True(anchored.SetDesiredSailPosition(Speed.STOPPED));
		Play.Do("frames 1");
		Assert.Equal(0, anchored.MovementSpeed);
		anchored.ApplyDamage(10, ShipFaction.PLAYER, 6f, null);
		Assert.Equal(0, anchored.MovementSpeed);
		Play.Do("seconds 6.1");
		Assert.False(anchored._sailsDamaged);
		// A ship stopped by its sails stays at 0 during and after the chain effect, so the repair
		// does not put its speed back.
		Assert.Equal(0, anchored.MovementSpeed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CannonsReloadOneEachReloadTimeAndSpecialAmmoWaitsItsTimerThenRunsOut()
	{
		Battle();
		_Ship player = Ship("Player");
		// Firing one side empties only that side; the left battery stays at 3.
		player.FireRight();
		Assert.Equal(0, player._RightCannonsLoaded);
		Assert.Equal(3, player._LeftCannonsLoaded);
		Play.Do("seconds 2.1");
		// One cannon reloads about every two seconds: 1 loaded after 2.1 seconds and all 3 after
		// 6.1 seconds.
		Assert.Equal(1, player._RightCannonsLoaded);
		Play.Do("seconds 4");
		Assert.Equal(3, player._RightCannonsLoaded);

		player.SelectedCannonball = CannonballType.CHAIN;
		player.FireLeft();
		// The second chain shot, fired at once, is refused while IsSailBreakerReady is false, so
		// only one ball is spawned.
		player.FireLeft();
		Assert.Equal(1, player._SailBreakerAmmo);
		Assert.Equal(1, Count("ChainCannonball(Clone)"));
		Assert.False(player.IsSailBreakerReady);
		Play.Do("seconds 1.1");
		Assert.True(player.IsSailBreakerReady);
		player.FireLeft();
		Assert.Equal(0, player._SailBreakerAmmo);
		// Firing the last chain shot brings the count to 0, and the selection falls back to
		// STANDARD.
		Assert.Equal(CannonballType.STANDARD, player.SelectedCannonball);
		Assert.Empty(Engine.Errors);
	}
}
