/*
 * Tests single game components, mostly on their own. Each test loads the Tutorials scene, or
 * Mission_I when it needs ships, and builds objects with the host's command strings. It then runs
 * frames or seconds and checks positions, active flags and the values the component's public calls
 * return. Some tests read fields back through `get` commands, so those checks compare printed text
 * rather than typed values.
 */
using UnityEngine;
using Xunit;

// Components set up with the host's new/add/set/spawn commands (an empty stage, or a mission
// scene for the ships), and their public calls.
public class PoolTests
{
	/// <summary>
	/// Calling AddToPool with no index puts `a` in the same pool as index 1. `a` goes in first and
	/// comes out of GetFromPool(1), and the no-index GetFromPool then gives `b`, then null, so a
	/// pool hands items back first in, first out. Pools 2 and 3 hold one object each. An index with
	/// nothing in it, such as 4, returns null rather than throwing.
	/// </summary>
	[Fact]
	public void ObjectPoolKeepsThreePoolsInTheOrderGivenBack()
	{
		Play.Start("Tutorials");
		Play.Do("new Pool 0 0 0", "add Pool ObjectPool", "new A 0 0 0", "new B 0 0 0", "new C 0 0 0", "new D 0 0 0");
		ObjectPool pool = ObjectPool.instance;
		GameObject a = GameObject.Find("A"), b = GameObject.Find("B"), c = GameObject.Find("C"), d = GameObject.Find("D");
		pool.AddToPool(a);
		pool.AddToPool(b, 1);
		pool.AddToPool(c, 2);
		pool.AddToPool(d, 3);
		// A pooled object is switched off and parented under the pool's Container. Taking it out
		// switches it back on and clears its parent.
		Assert.False(a.active);
		Assert.Equal("Container", a.transform.parent.name);
		Assert.Same(a, pool.GetFromPool(1));
		Assert.True(a.active);
		Assert.Null(a.transform.parent);
		Assert.Same(b, pool.GetFromPool());
		Assert.Null(pool.GetFromPool());
		Assert.Same(c, pool.GetFromPool(2));
		Assert.Same(d, pool.GetFromPool(3));
		Assert.Null(pool.GetFromPool(3));
		Assert.Null(pool.GetFromPool(4));
	}

	[Fact]
	public void BulletPoolHandsOutItsCopiesAndABulletFliesInItsOwnSpace()
	{
		// With ListSize 2 and BulletTransform B, the pool makes two clones of B on the first
		// frame, which is why a frame runs before the pool is asked. The third request finds none
		// left and gets null.
		Play.Start("Tutorials");
		Play.Do("new B 0 0 0", "add B Bullet", "new BP 0 0 0", "add BP BulletPool", "set BP.BulletPool.ListSize 2",
			"set BP.BulletPool.BulletTransform B", "frames 1");
		BulletPool pool = BulletPool.Instance;
		Bullet first = pool.GetFromPool(), second = pool.GetFromPool();
		Assert.Null(pool.GetFromPool());
		Assert.Equal("B(Clone)", first.name);
		Assert.NotSame(first, second);
		Assert.True(first.enabled);
		Play.Do("frames 1");
		// Activate reads the velocity in the bullet's own space. A yaw of 90 turns the local +z
		// speed of 10 into world +x, so after one second x is close to 10. Y starts at 5 and ends
		// between 3.5 and 4.5, and z stays at 0.
		first.Activate(new Vector3(0, 5, 0), Quaternion.Euler(0, 90, 0), new Vector3(0, 0, 10), 1);
		Play.Do("seconds 1");
		Vector3 p = first.transform.position;
		Assert.InRange(p.x, 9.5f, 10);
		Assert.InRange(p.y, 3.5f, 4.5f);
		Assert.Equal(0, p.z, 3);
		Assert.Empty(Engine.Errors);
	}
}

public class GuiPartTests
{
	/// <summary>
	/// BeginGUI scales the 1024x768 layout by 320/768 so it fits the 320-high screen, which makes
	/// it 426.67 wide. It then centres it: (480 - 426.67) / 2 = 80/3 on the left, so the layout
	/// point (1024, 768) lands at (480 - 80/3, 320). EndGUI restores the identity matrix the test
	/// started from, so a point then maps to itself.
	/// </summary>
	[Fact]
	public void GuiSizerFitsA1024x768GuiIntoTheScreenAndRestoresTheMatrix()
	{
		Play.Start("Tutorials");
		GUI.matrix = Matrix4x4.identity;
		GUISizer.BeginGUI();
		Vector3 topLeft = GUI.matrix.MultiplyPoint3x4(Vector3.zero), bottomRight = GUI.matrix.MultiplyPoint3x4(new Vector3(1024, 768, 0));
		GUISizer.EndGUI();
		Assert.Equal(80 / 3f, topLeft.x, 3);
		Assert.Equal(0, topLeft.y, 3);
		Assert.Equal(480 - 80 / 3f, bottomRight.x, 3);
		Assert.Equal(320, bottomRight.y, 3);
		Assert.Equal(new Vector3(5, 6, 0), GUI.matrix.MultiplyPoint3x4(new Vector3(5, 6, 0)));
	}

	[Fact]
	public void GuiResCentresItsTextureOnA480x320Screen()
	{
		Play.Start("Tutorials");
		// GUI_res sets the pixel inset to the full 480x320 screen, shifted back by half of each
		// side. The texture is therefore centred on the GUITexture's anchor.
		Play.Do("new G 0 0 0", "add G GUITexture", "add G GUI_res", "set G.GUI_res.texture G", "frames 1");
		Assert.Equal(new Rect(-240, -160, 480, 320), GameObject.Find("G").GetComponent<GUITexture>().pixelInset);
	}

	[Fact]
	public void ColorInterpolatorGoesFromRedToGreen()
	{
		// The one-argument Interpolate blends from red at 0 to green at 1, so 0.5 gives (0.5, 0.5,
		// 0, 1). The three-argument form at 1 returns its second colour.
		Assert.Equal(new Color(0.5f, 0.5f, 0, 1), Gui.ColorInterpolator.Interpolate(0.5f));
		Assert.Equal(Color.black, Gui.ColorInterpolator.Interpolate(Color.white, Color.black, 1));
	}

	[Fact]
	public void MissionCompletionObjectGivesEachMissionItsTexture()
	{
		Play.Start("Mission_I");
		MissionCompletionObject mco = GameObject.Find("GUI").GetComponent<MissionCompletionObject>();
		// Each mission number picks the texture named after it. Number 21 has no texture, and the
		// lookup throws UnityException.
		Assert.Equal("Mission_1_Completed_Text", mco.GetMissionCompletedText(1).name);
		Assert.Equal("Mission_17_Completed_Text", mco.GetMissionCompletedText(17).name);
		Assert.Throws<UnityException>(() => mco.GetMissionCompletedText(21));
	}
}

public class ShipPartTests
{
	static _Ship Ship(string name) { return GameObject.Find(name).GetComponent<_Ship>(); }

	/// <summary>
	/// Loads Mission_I and uses its Player ship. It adds two enemies 10 and 30 units along x and an
	/// ally 5 units the other way, then runs any extra commands. The final frame lets the new ships
	/// set themselves up.
	/// </summary>
	static void Fleet(params string[] more)
	{
		Play.Start("Mission_I");
		Play.Do("spawn Fregata E1 10 0 _Ship.Faction=ENEMY", "spawn Fregata E2 30 0 _Ship.Faction=ENEMY", "spawn Pinki A1 -5 0 _Ship.Faction=ALLY");
		Play.Do(more);
		Play.Do("frames 1");
	}

	[Fact]
	public void AIRadarFindsTheClosestShipOfTheOtherSideAndOfItsOwn()
	{
		Fleet();
		AIRadar radar = new AIRadar();
		// Each side sees the other as enemies. The player's nearest enemy is E1, E2's nearest
		// enemy is the player, and E2's nearest ally is E1. With a range of 5, the overload finds
		// no enemy for the player and returns null.
		Assert.Same(Ship("E1"), radar.FindClosestEnemy(Ship("Player")));
		Assert.Same(Ship("A1"), radar.FindClosestAlly(Ship("Player")));
		Assert.Same(Ship("Player"), radar.FindClosestEnemy(Ship("E2")));
		Assert.Same(Ship("E1"), radar.FindClosestAlly(Ship("E2")));
		Assert.Null(radar.FindClosestEnemy(5, Ship("Player")));
	}

	[Fact]
	public void RaycastUtilityCastsLevelAndTellsTheOtherSide()
	{
		// The rock has its own sphere collider and sits 10 units behind E1 on z. A ray aimed at it
		// hits something that is not a ship.
		Fleet("new Rock 10 0 -10", "add Rock SphereCollider");
		Vector3 e1 = Ship("E1").transform.position;
		Assert.True(RaycastUtility.RaycastByFaction(e1 - new Vector3(5, 0, 10), Vector3.right, 6, ShipFaction.ENEMY));	// a rock is no friend
		// Raycast keeps the ray level. The upward 5 in the direction is dropped, so the ray still
		// meets E1 five units ahead, while a length of 3 falls short of it.
		Assert.True(RaycastUtility.Raycast(e1 - 5 * Vector3.right, new Vector3(1, 5, 0), 6));
		Assert.False(RaycastUtility.Raycast(e1 - 5 * Vector3.right, Vector3.right, 3));
		// RaycastByFaction is true only when the hit does not belong to the given faction. E1
		// counts for PLAYER but not for ENEMY, and the 20-unit ray to the left finds nothing that
		// counts against ALLY.
		Assert.True(RaycastUtility.RaycastByFaction(e1 - 5 * Vector3.right, Vector3.right, 6, ShipFaction.PLAYER));
		Assert.False(RaycastUtility.RaycastByFaction(e1 - 5 * Vector3.right, Vector3.right, 6, ShipFaction.ENEMY));
		Assert.False(RaycastUtility.RaycastByFaction(e1 - 5 * Vector3.right, -Vector3.right, 20, ShipFaction.ALLY));
	}

	[Fact]
	public void AIEscortsFriendsAndAttacksFoesBySide()
	{
		// SetNewTarget sorts each ship by side. A ship on its own side becomes its escort target,
		// a ship on the other side its attack target, and each later call replaces the earlier
		// one. Fed E1, E2, A1 and Player in that order, E1 ends up escorting E2 and attacking the
		// player. A1 ends up escorting the player and attacking E2, so the player is on the
		// allies' side.
		Fleet("add E1 _AI", "add A1 _AI");
		_AI enemy = GameObject.Find("E1").GetComponent<_AI>(), ally = GameObject.Find("A1").GetComponent<_AI>();
		foreach (string s in new[] { "E1", "E2", "A1", "Player" })
		{
			enemy.SetNewTarget(Ship(s));
			ally.SetNewTarget(Ship(s));
		}
		Assert.Equal("E2 Player", Play.Do("get E1._AI.escortTarget") + " " + Play.Do("get E1._AI.attackTarget"));
		Assert.Equal("Player E2", Play.Do("get A1._AI.escortTarget") + " " + Play.Do("get A1._AI.attackTarget"));
	}
}

public class TimeAndPlaceTests
{
	[Fact]
	public void TimerPingsEachTenthAndStopsWhenDone()
	{
		Play.Start("Tutorials");
		Play.Do("new T 0 0 0", "add T Timer");
		Timer t = GameObject.Find("T").GetComponent<Timer>();
		int started = 0, pings = 0, done = 0;
		t.OnTimerStarted += () => started++;
		t.OnOneTenthTimePassed += () => pings++;
		t.OnTimerDone += () => done++;
		// Activate(1) runs a one-second timer. It is not done after 29 frames but is after 31. By
		// then it has raised the start event once, the tenth event ten times and the done event
		// once, and set `stopped`.
		t.Activate(1);
		Play.Do("frames 29");
		Assert.Equal(0, done);
		Play.Do("frames 2");
		Assert.Equal(1, started);
		Assert.Equal(1, done);
		Assert.Equal(10, pings);
		Assert.Equal("True", Play.Do("get T.Timer.stopped"));
	}

	[Fact]
	public void SceneManagerOrdersWaypointsByIndexAndLoopsFromTheLast()
	{
		Play.Start("Tutorials");
		// SceneManager's waypoint calls are static, so the list is cleared first and waypoints
		// from earlier scenes cannot join the sequence.
		SceneManager.Clear();
		Play.Do("new W3 0 0 0", "add W3 Waypoint", "set W3.Waypoint.Index 3", "set W3.Waypoint.Loop true",
			"new W1 0 0 0", "add W1 Waypoint", "set W1.Waypoint.Index 1",
			"new W2 0 0 0", "add W2 Waypoint", "set W2.Waypoint.Index 2", "frames 1");
		// The waypoints are made out of order, with W3 first. Passing null still returns index 1,
		// and each later call gives the next higher index. After W3, which has Loop set, the
		// sequence starts over at W1.
		Waypoint w = SceneManager.GetNextWaypoint(null);
		Assert.Equal("W1", w.name);
		w = SceneManager.GetNextWaypoint(w);
		Assert.Equal("W2", w.name);
		w = SceneManager.GetNextWaypoint(w);
		Assert.Equal("W3", w.name);
		Assert.Equal("W1", SceneManager.GetNextWaypoint(w).name);
	}

	[Fact]
	public void MeshCombinerMergesChildMeshesAndSwitchesTheChildrenOff()
	{
		Play.Start("Tutorials");
		// Each child's vertices are moved by the child's offset under Root. C1's (0,0,0) and
		// (0,1,0) become (2,0,0) and (2,1,0), and C2's (1,0,0) becomes (1,0,5). C2's triangle
		// indices are raised by C1's vertex count of 2, so 0,0,0 becomes 2,2,2. The children are
		// then switched off while Root stays on.
		Play.Do("new Root 0 0 0", "add Root MeshCombiner", "new C1 2 0 0", "add C1 MeshFilter", "set C1.Transform.parent Root",
			"new C2 0 0 5", "add C2 MeshFilter", "set C2.Transform.parent Root");
		GameObject c1 = GameObject.Find("C1"), c2 = GameObject.Find("C2");
		c1.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up }, triangles = new[] { 0, 1, 0 } };
		c2.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.right }, triangles = new[] { 0, 0, 0 } };
		Play.Do("frames 1");
		Mesh m = GameObject.Find("Root").GetComponent<MeshFilter>().mesh;
		Assert.Equal(new[] { new Vector3(2, 0, 0), new Vector3(2, 1, 0), new Vector3(1, 0, 5) }, m.vertices);
		Assert.Equal(new[] { 0, 1, 0, 2, 2, 2 }, m.triangles);
		Assert.False(c1.active);
		Assert.False(c2.active);
		Assert.True(GameObject.Find("Root").active);
	}

	[Fact]
	public void NavGridLaysOneNodePerUnitAroundTheMissionRoot()
	{
		Play.Start("Tutorials");
		// Size is 140, one node per unit. The grid starts 70 below the MissionRoot's x and z: (10
		// - 70, 20 - 70) = (-60, -50). Node [138,135] therefore sits at (-60 + 138, -50 + 135) =
		// (78, 85), and row 139 stays null.
		Play.Do("new MissionRoot 10 0 20", "add MissionRoot MissionRoot", "new N 0 0 0", "add N NavGrid", "frames 1");
		Assert.Equal("140", Play.Do("get N.NavGrid.size"));
		NavGrid grid = GameObject.Find("N").GetComponent<NavGrid>();
		Assert.Equal(new Vector2(-60, -50), grid.nodes[0, 0].Position);
		Assert.Equal(new Vector2(78, 85), grid.nodes[138, 135].Position);
		Assert.Null(grid.nodes[139, 0]);
	}

	[Fact]
	public void MissionAreaPlacesFourWallsAroundItsCentre()
	{
		Play.Start("Tutorials");
		// Each wall is placed `size` units from the centre (10, 0, 20) along its axis: X at x 60,
		// NX at x -40, Z at z 70 and NZ at z -30. The x walls are scaled (1, 10, 100) and the z
		// walls (100, 10, 1), so each wall is twice the size long. The field is set as `areay_NZ`,
		// the name the component uses.
		Play.Do("new X 0 0 0", "new NX 0 0 0", "new Z 0 0 0", "new NZ 0 0 0", "new M 10 0 20", "add M MissionArea",
			"set M.MissionArea.size 50", "set M.MissionArea.area_X X", "set M.MissionArea.area_NX NX",
			"set M.MissionArea.area_Z Z", "set M.MissionArea.areay_NZ NZ", "frames 1");
		Assert.Equal("(60.0, 0.0, 20.0) (1.0, 10.0, 100.0)", Play.Do("get X.Transform.position") + " " + Play.Do("get X.Transform.localScale"));
		Assert.Equal("(-40.0, 0.0, 20.0)", Play.Do("get NX.Transform.position"));
		Assert.Equal("(10.0, 0.0, 70.0) (100.0, 10.0, 1.0)", Play.Do("get Z.Transform.position") + " " + Play.Do("get Z.Transform.localScale"));
		Assert.Equal("(10.0, 0.0, -30.0)", Play.Do("get NZ.Transform.position"));
	}

	[Fact]
	public void PositionRandomizerSwingsXAroundItsStartAndKeepsYAndZ()
	{
		Play.Start("Tutorials");
		// The randomizer keeps the starting x of 5 and sets x to 5 + sin(time) each frame. The
		// move to y 7 halfway through is kept, so only x is changed.
		Play.Do("new P 5 2 3", "add P PositionRandomizer", "frames 10", "set P.Transform.position 5,7,3", "frames 5");
		Vector3 p = GameObject.Find("P").transform.position;
		Assert.Equal(5 + Mathf.Sin(Time.time), p.x, 4);
		Assert.Equal(new Vector3(0, 7, 3), new Vector3(0, p.y, p.z));
	}

	[Fact]
	public void ExplosionElementFliesInItsOwnSpaceAndIsDestroyedAtTheWater()
	{
		Play.Start("Tutorials");
		// The velocity is read in the element's own space. A yaw of 90 turns the z of 3 toward
		// world +x, so after three frames x has grown a little and y has fallen from 1. Six frames
		// later the element has been destroyed, and Find returns null.
		Play.Do("new D 0 1 0", "add D ExplosionElementFlight", "set D.ExplosionElementFlight.Velocity 0,-6,3", "set D.Transform.rotation 0,90,0", "frames 3");
		Vector3 p = GameObject.Find("D").transform.position;
		Assert.InRange(p.x, 0.2f, 0.3f);
		Assert.InRange(p.y, 0.3f, 0.5f);
		Play.Do("frames 6");
		Assert.Null(GameObject.Find("D"));
	}
}

public class SceneStartTests
{
	[Fact]
	public void AudioControllerPlaysOrStopsByTheSoundSetting()
	{
		Play.Start("Tutorials");
		GlobalClass.GameDataAccess.soundOn = true;
		// soundOn is read when AudioController starts. With it on, the source is playing one frame
		// after the controller is added.
		Play.Do("new On 0 0 0", "add On AudioSource", "add On AudioController", "frames 1");
		Assert.Equal("True", Play.Do("get On.AudioSource.isPlaying"));
		GlobalClass.GameDataAccess.soundOn = false;
		// Off's source is started by hand before the controller is added. The check then shows the
		// controller stopping playback, not merely never starting it.
		Play.Do("new Off 0 0 0", "add Off AudioSource");
		GameObject.Find("Off").audio.Play();
		Play.Do("add Off AudioController", "frames 1");
		Assert.Equal("False", Play.Do("get Off.AudioSource.isPlaying"));
	}

	[Fact]
	public void ResourcesUnloadedStartsWithoutError()
	{
		Play.Start("Tutorials");
		// Only checks that starting ResourcesUnloaded logs no engine error.
		Play.Do("new R 0 0 0", "add R ResourcesUnloaded", "frames 1");
		Assert.Empty(Engine.Errors);
	}
}
