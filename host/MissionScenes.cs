// The host's mission scenes (Mission_I, Mission_2 ... Mission_20) and its prefabs: the five ships,
// the three cannonballs, effects, barrel, debris, item and waypoint, laid out as a scene's author
// would have set them in the inspector.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Host prefabs by name, for spawn and for the scenes' references.</summary>
		public static Dictionary<string, GameObject> Prefabs { get { return prefabs ?? (prefabs = BuildPrefabs()); } }
		/// <summary>
		/// Filled on the first use of Prefabs and kept after that.
		/// </summary>
		static Dictionary<string, GameObject> prefabs;

		// collider radius, speed, turning, acceleration, durability, cannon damage, cannons a side, reload seconds
		static readonly Dictionary<ShipType, float[]> shipStats = new Dictionary<ShipType, float[]>
		{
			{ ShipType.Pinki, new[] { 0.8f, 2.0f, 40f, 1.0f, 200f, 10f, 3f, 2.0f } },
			{ ShipType.Holk, new[] { 1.0f, 1.6f, 30f, 0.8f, 300f, 12f, 4f, 2.5f } },
			{ ShipType.Fregata, new[] { 1.2f, 2.2f, 35f, 1.0f, 400f, 15f, 6f, 2.5f } },
			{ ShipType.Galeon, new[] { 1.4f, 1.8f, 25f, 0.8f, 500f, 18f, 8f, 3.0f } },
			{ ShipType.ShipOfTheLine, new[] { 1.6f, 1.5f, 20f, 0.6f, 700f, 20f, 10f, 3.0f } },
		};

		/// <summary>
		/// Makes a named object under parent, placed at the parent's origin wherever the parent
		/// stands.
		/// </summary>
		static GameObject Child(GameObject parent, string name, params Type[] components)
		{
			GameObject g = Make(name, components);
			g.transform.parent = parent.transform;
			g.transform.localPosition = Vector3.zero;
			return g;
		}

		static Dictionary<string, GameObject> BuildPrefabs()
		{
			var p = new Dictionary<string, GameObject>();
			// Objects made inside BuildPrefab stay out of Engine.Objects and get no Awake, Start
			// or Update, so they serve only as templates for Instantiate. The delegate's null
			// return is not used.
			Engine.BuildPrefab(() =>
			{
				// Explosion and Splash are built first because the cannonballs below refer to
				// them.
				p["Explosion"] = Make("Explosion");
				p["Splash"] = Make("Splash");

				GameObject debris = Make("Debris", typeof(ExplosionElementFlight), typeof(SphereCollider));
				debris.GetComponent<SphereCollider>().isTrigger = true;
				debris.GetComponent<SphereCollider>().radius = 0.2f;
				p["Debris"] = debris;

				GameObject barrel = Make("Barrel", typeof(DecalMovement), typeof(CollectableItem), typeof(SphereCollider));
				barrel.GetComponent<CollectableItem>().Name = "Resource";
				barrel.GetComponent<DecalMovement>().Gravity = -2f;
				barrel.GetComponent<SphereCollider>().isTrigger = true;
				barrel.GetComponent<SphereCollider>().radius = 0.3f;
				Child(barrel, "BarrelModel", typeof(MeshRenderer));
				p["Barrel"] = barrel;

				GameObject item = Make("Item", typeof(CollectableItem), typeof(MeshRenderer));
				item.GetComponent<CollectableItem>().Name = "Resource";
				p["Item"] = item;

				p["Waypoint"] = Make("Waypoint", typeof(Waypoint));
				p["Waypoint"].GetComponent<Waypoint>().Range = 3;

				// The three cannonball prefabs differ only in name, in CannonballType and in the
				// Fire child of the incendiary one. They share the projectile layer, the
				// Cannonball tag and a trigger sphere of radius 0.1.
				foreach (var ball in new[] { Tuple.Create("Cannonball", CannonballType.STANDARD), Tuple.Create("ChainCannonball", CannonballType.CHAIN), Tuple.Create("FireCannonball", CannonballType.INCEDINARY) })
				{
					GameObject b = Make(ball.Item1, typeof(SphereCollider), typeof(Cannonball));
					b.layer = Layers.PROJECTILE;
					b.tag = "Cannonball";
					b.GetComponent<SphereCollider>().isTrigger = true;
					b.GetComponent<SphereCollider>().radius = 0.1f;
					Cannonball c = b.GetComponent<Cannonball>();
					c.Type = ball.Item2;
					c.Gravity = -2f;
					c.AirResistance = 0.2f;
					// These point at the shared Explosion and Splash prefabs. Engine.Clone maps
					// only references to objects inside the copied tree, so a copied cannonball
					// still points at these same prefabs.
					c.explosion = p["Explosion"].transform;
					c.waterSplashPrefab = p["Splash"].transform;
					if (ball.Item2 == CannonballType.INCEDINARY) c.childFireObject = Child(b, "Fire");
					p[ball.Item1] = b;
				}

				// Ships are built after Barrel and Debris, since Ship reads p["Barrel"] and
				// p["Debris"]. Each is stored under its ShipType name, such as "Galeon".
				foreach (var kv in shipStats) p[kv.Key.ToString()] = Ship(kv.Key, kv.Value, p);
				foreach (GameObject g in p.Values) FillTextures(g);
				return null;
			});
			return p;
		}

		/// <summary>
		/// s is in shipStats' order, from s[0], the collider radius, to s[7], the reload seconds.
		/// OwningCountry is England for every type.
		/// </summary>
		static GameObject Ship(ShipType type, float[] s, Dictionary<string, GameObject> p)
		{
			GameObject root = new GameObject(type.ToString());
			root.layer = Layers.SHIP;
			root.AddComponent<SphereCollider>().radius = s[0];
			_Ship ship = root.AddComponent<_Ship>();
			ship.Type = type;
			ship.OwningCountry = Country.England;
			ship.MovementSpeed = s[1];
			ship.TurningSpeed = s[2];
			ship.Acceleration = s[3];
			ship.Durability = s[4];
			ship.CannonDamage = s[5];
			ship.CannonAmount = s[6];
			ship.CannonReloadTime = s[7];
			ship.SailChangeDelay = 1;
			ship.SailBreakerAmmo = 2;
			ship.IncedinaryAmmo = 2;
			// Cannonballs start 0.3 past the collider's radius, outside the ship's own sphere: 0.8
			// + 0.3 = 1.1 for a Pinki.
			ship.CannonballSpawnOffsetZ = s[0] + 0.3f;
			ship.CannonballSpawnOffsetY = 0.4f;
			// These three cannon positions are the same for every type, whatever its CannonAmount.
			ship.cannonPositions = new List<Vector2> { new Vector2(-0.3f, 0.4f), new Vector2(0, 0.4f), new Vector2(0.3f, 0.4f) };
			for (int i = 0; i < 3; i++) root.AddComponent<AudioSource>();

			Child(root, "CannonSmoke", typeof(ParticleEmitter));
			GameObject model = Child(root, "Model", typeof(ShipRotator));
			GameObject hull = Child(model, "Hull", typeof(MeshRenderer), typeof(Animation), typeof(ChildrenShipOperation));
			ChildrenShipOperation cso = hull.GetComponent<ChildrenShipOperation>();
			cso.destDecal = p["Barrel"];
			cso.explosionElement = p["Debris"];
			cso.DecalsOnHalfDamage = 1;
			cso.DecalsOnDestruction = 2;
			// A bare clip named Sink, 4 seconds long.
			hull.GetComponent<Animation>().clip = new AnimationClip { name = "Sink", length = 4 };
			Child(hull, "SmallShipFire").active = false;
			Child(hull, "Sails", typeof(MeshRenderer), typeof(ReflectionTextureSelector));
			GameObject text = Child(root, "DamageText", typeof(TextMesh), typeof(MeshRenderer), typeof(DamageTextDisplay));
			// The damage text sits 2 units above the ship's origin.
			text.transform.localPosition = new Vector3(0, 2, 0);
			Child(root, "ShadowCenterOfMass");
			return root;
		}

		/// <summary>Builds mission scene number id (0 for Mission_I), with the player's ship for that mission.</summary>
		static void Mission(int id)
		{
			// the host starts each mission as a freshly started player would: no listeners left over
			SceneManager.Clear();

			// The Scene Manager carries the object pool, whose three slots take the standard,
			// chain and incendiary cannonball prefabs in that order.
			GameObject sm = Make("Scene Manager", typeof(Accelerometer), typeof(MissionManager), typeof(ObjectPool));
			ObjectPool pool = sm.GetComponent<ObjectPool>();
			pool.ObjectToPool = Prefabs["Cannonball"];
			pool.ObjectToPool2 = Prefabs["ChainCannonball"];
			pool.ObjectToPool3 = Prefabs["FireCannonball"];

			// The camera starts at (0, 5, -8), the same follow distance of 8 and height of 5 set
			// just below.
			GameObject cam = MakeCamera(new Vector3(0, 5, -8));
			StandardCamera sc = cam.AddComponent<StandardCamera>();
			sc.FollowDistance = 8; sc.FollowHeight = 5; sc.TopDistance = 4; sc.TopHeight = 15;
			sc.RotationDamping = 3; sc.HeightDamping = 2; sc.PositionDamping = 3;
			sc.Shake = true; sc.ShakeStrength = 0.3f; sc.ShakeOffset = 0.1f;
			cam.AddComponent<CameraFade>();
			cam.AddComponent<AudioSource>();
			cam.AddComponent<AudioController>();
			GameObject win = Child(cam, "Win Effect", typeof(WinEffect));
			win.transform.localPosition = new Vector3(0, 0, 2);

			GameObject gui = Make("GUI", typeof(Gui), typeof(Dialogs_GUI), typeof(ShipInformation), typeof(InformationRottator));
			// ShipInformation starts disabled, so the engine runs none of its Update or OnGUI
			// until it is enabled.
			gui.GetComponent<ShipInformation>().enabled = false;
			Make("FPS", typeof(GUIText), typeof(FPS));

			Make("MissionRoot", typeof(MissionRoot)).GetComponent<SphereCollider>().radius = 70;
			GameObject water = Make("Water", typeof(BoxCollider), typeof(WaterColliderTrigger));
			water.layer = Layers.WATER;
			water.GetComponent<BoxCollider>().isTrigger = true;
			// The water is a trigger box 2000 by 2000 and 0.1 thick on the water layer, and its
			// splash is the shared Splash prefab.
			water.GetComponent<BoxCollider>().size = new Vector3(2000, 0.1f, 2000);
			water.GetComponent<WaterColliderTrigger>().waterSplashPrefab = Prefabs["Splash"].transform;

			// the radar announces itself in Start: it starts after the GUI and camera that listen for it,
			// and before the player's ship that it follows
			sm.AddComponent<Radar>().CombatDistance = 15;

			// id + 1 is the mission's number. Missions 1 to 3 get a Pinki, 4 to 8 a Fregata, 9 to
			// 14 a Galeon and 15 on a ShipOfTheLine; id 8 gives 9, which is not below 9, so a
			// Galeon. A Holk is never the player's ship.
			string playerType = id + 1 < 4 ? "Pinki" : id + 1 < 9 ? "Fregata" : id + 1 < 15 ? "Galeon" : "ShipOfTheLine";
			// The callback runs on the copy before its Awake, so the player's scripts already see
			// the name Player and the PLAYER faction when they wake.
			UnityEngine.Object.Instantiate(Prefabs[playerType], Vector3.zero, Quaternion.identity, g =>
			{
				g.name = "Player";
				g.GetComponent<_Ship>().Faction = ShipFaction.PLAYER;
			});
		}

		/// <summary>spawn PREFAB NAME X Z [COMPONENT.MEMBER=VALUE ...]: the values are set on the copy before its Awake.</summary>
		public static string Spawn(string[] args)
		{
			// At least a prefab, a name, X and Z are needed; the copy stands at y 0 with the
			// prefab's own rotation.
			if (args.Length < 4) return "usage: spawn PREFAB NAME X Z [COMPONENT.MEMBER=VALUE ...]";
			GameObject prefab;
			if (!Prefabs.TryGetValue(args[0], out prefab)) return "no prefab " + args[0];
			float x = float.Parse(args[2], CultureInfo.InvariantCulture), z = float.Parse(args[3], CultureInfo.InvariantCulture);
			UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, z), prefab.transform.rotation, g =>
			{
				// The name is set before the settings because each setting goes through
				// Commands.Set on a path that starts with that name. "spawn Holk Enemy 10 5
				// _Ship.Durability=50" runs Set("Enemy._Ship.Durability 50").
				g.name = args[1];
				foreach (string a in args.Skip(4))
				{
					// Each item is split at its first =, so the value may itself hold = signs.
					int eq = a.IndexOf('=');
					Commands.Set(args[1] + "." + a.Substring(0, eq) + " " + a.Substring(eq + 1));
				}
			});
			return "";
		}

		/// <summary>
		/// Reads a field or, if there is none, a property, public or not, looked up on the object's
		/// runtime type. Ships uses it for _Ship state that has no public member.
		/// </summary>
		static object Private(object o, string member)
		{
			const System.Reflection.BindingFlags f = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
			System.Reflection.FieldInfo fi = o.GetType().GetField(member, f);
			return fi != null ? fi.GetValue(o) : o.GetType().GetProperty(member, f).GetValue(o);
		}

		/// <summary>Each ship on the scene: name, faction, type, health, speed, ammo and AI mode.</summary>
		public static string Ships()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject g in Engine.Objects)
			{
				// Objects without a _Ship are skipped, so only ships are listed.
				_Ship s = g.GetComponent<_Ship>();
				if (s == null) continue;
				AI ai = g.GetComponent<AI>();
				// Health is the private _Durability over Durability, speed is the private
				// _MovementSpeed, and heading is the y euler angle, rounded. The AI mode is the
				// top of the AI's modes and is left out when there is none; " destroyed" comes
				// from the private flag of that name.
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
					"{0} {1} {2} at {3} heading {4:0} health {5:0.#}/{6:0.#} speed {7:0.##} cannons {8:0}/{9:0} chain {10} fire {11}{12}{13}",
					g.name, s.Faction, s.Type, g.transform.position, g.transform.eulerAngles.y, Private(s, "_Durability"), s.Durability, Private(s, "_MovementSpeed"),
					s._LeftCannonsLoaded, s._RightCannonsLoaded, s._SailBreakerAmmo, s._IncedinaryAmmo,
					ai != null && ai.modes != null && ai.modes.Count > 0 ? " ai " + ai.modes.Peek() : "", (bool)Private(s, "destroyed") ? " destroyed" : ""));
			}
			return sb.ToString().TrimEnd();
		}
	}
}
