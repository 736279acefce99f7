/*
 * Drives a computer-controlled ship through a stack of behaviour modes: each frame Update runs the
 * top mode, which steers the _Ship on the same object and may push a new mode or pop itself to
 * hand control back, as WAYPOINT pushes PURSUIT, PURSUIT pushes ATTACK and ATTACK pops beyond
 * BreakoffRange. Targets come from AggroList, the hostile ships seeded in Start, kept current by
 * scene events and a purge and rebuild after each Update, and chosen into aggro_target. Fire runs
 * on a 0.15 second repeat, raycasting off each broadside and firing at hostile ships in line.
 * Start must run first, since it fetches components, builds the list and seeds the stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public delegate void ShipDelegate(_Ship ship);

[RequireComponent(typeof(_Ship))]
public class AI : MonoBehaviour 
{
	/// <summary>
	/// Behaviours kept on the modes stack; only the top one is acted on by Update, and the entries
	/// beneath wait until it pops.
	/// </summary>
	public enum Mode
	{
		INACTIVE = 0,
		WAYPOINT,
		WAYPOINT_IMPORTANT,
		LOOK_FOR_TARGETS,
		PURSUIT_NO_RANGE_LIMIT,
		ESCORT,
		ATTACK,
		PURSUIT,
		PLAYER_PURSUIT,
		DEFEND_AREA,
		UNBLOCK,
		RETURN_TO_MISSION_AREA,
		EVADE_COLLISION,
		WAIT_FOR_RELOAD,
	}

	public enum FireDirection
	{
		LEFT,
		RIGHT,
	}

/// <summary>
/// Pairs a hostile ship with an aggro score; FindTargetByAggro prefers the highest score and breaks
/// ties by distance.
/// </summary>
public class AggroItem
	{
		public _Ship Target;
		public int Aggro;

		public AggroItem(_Ship target)
		{
			Target = target;
			Aggro = 0;
		}

		public AggroItem(int aggro, _Ship target)
		{
			Aggro = aggro;
			Target = target;
		}
	}

	/// <summary>
	/// Hostile ships this AI may pick from. Items whose Target has been destroyed are removed by
	/// PurgeAggroList at the end of each Update, so the selection helpers can read Target
	/// positions.
	/// </summary>
	public List<AggroItem>AggroList;
	/// <summary>
	/// The ship currently being chased or fought. It may be an item from AggroList or, after
	/// RegisterTarget, a fresh item that is not in the list.
	/// </summary>
	public AggroItem aggro_target;
	public Transform collisionTransform;
	_Ship puppet;
	public _Ship target;
	public _Ship escort;
	AIRadar radar;
	bool leftCannonsReady;
	bool rightCannonsReady;
	public Waypoint CurrentWaypoint;
	Vector3 defendPoint;
	UseWaypoints useWaypoints;
	
	public float AttackRange = 5;
	public float BreakoffRange = 7;
	public float PursuitRange = 20;
	public float GuardRange = 20;
	public float WaypointArrivalRange = 2;
	public float FormationRange = 7;
	public float DefendRange = 20;

	public event ShipDelegate OnTargetInRange;
	public event ShipDelegate OnTargetLost;
	public event ShipDelegate OnBeginAttack;
	public event ShipDelegate OnBeginChase;
	public event ShipDelegate OnEndChase;
	public event ShipDelegate OnEndAttack;

	/// <summary>
	/// While true, Update returns before any mode logic and before the aggro purge and rebuild; set
	/// by HandleOnMovementBlocked and cleared by HandleOnMovementUnblocked.
	/// </summary>
	bool movementOverride;
	bool targetOverride;
	bool canAttack;
	float CollisionSensorRange = 1f;
	float FiringSensorRange = 6f;
	bool hasSailBreakerAmmo;
	bool sailBreakerReady;
	bool hasIncedinaryAmmo;
	bool incedinaryReady;
	/// <summary>
	/// Set after any broadside in Fire and cleared when _globalFireTimer finishes, so Fire does
	/// nothing for the timer's one-second countdown.
	/// </summary>
	bool globalFireBlock;
	Timer _globalFireTimer;
	public ShipVehicile vehicle;
	public ApproachPoint waypointBehavior;
	public ApproachTargetBehavior targetBehavior;
    /// <summary>
    /// Mode stack seeded in Start with BaseMode under StartMode, so when the start behaviour pops,
    /// the base behaviour takes over.
    /// </summary>
    public Stack<Mode> modes;

    public MissionRoot areaRoot;

	void Start () 
	{
		// The timer is created here with a one-second countdown; Fire activates it after each
		// volley and its completion lifts globalFireBlock.
		_globalFireTimer = gameObject.AddComponent<Timer>();
		_globalFireTimer.CountdownTime = 1f;
		_globalFireTimer.OnTimerDone += HandleOnGlobalBlockTimerDone;

		puppet = gameObject.GetComponent<_Ship>();
		vehicle = GetComponent<ShipVehicile>();
		waypointBehavior = GetComponent<ApproachPoint>();
		targetBehavior = GetComponent<ApproachTargetBehavior>();
		puppet.OnRightCannonsReloaded += HandlePuppetOnRightCannonsReloaded;
		puppet.OnLeftCannonsReloaded += HandlePuppetOnLeftCannonsReloaded;
		puppet.OnSailBreakerAmmoValueChanged += HandlePuppetOnSailBreakerAmmoValueChanged;
		puppet.OnSailBreakerFired += HandlePuppetOnSailBreakerFired;
		puppet.OnSailBreakerReloaded += HandlePuppetOnSailBreakerReloaded;
		puppet.OnIncedinaryAmmoValueChanged += HandlePuppetOnIncedinaryAmmoValueChanged;
		puppet.OnIncedinaryFired += HandlePuppetOnIncedinaryFired;
		puppet.OnIncedinaryReloaded += HandlePuppetOnIncedinaryReloaded;
		puppet.OnShipHit += HandlePuppetOnShipHit;

		// Ammo and readiness flags are seeded from the ship now and then kept current by the event
		// handlers subscribed above.
		hasSailBreakerAmmo = puppet._SailBreakerAmmo > 0? true : false;
		sailBreakerReady = puppet.IsSailBreakerReady;
		hasIncedinaryAmmo = puppet._IncedinaryAmmo > 0? true : false;
		incedinaryReady = puppet.IsIncedinaryReady;
		CheckCannonState ();


		// Per-type ranges must be set before the GuardRange check at the end of Start, which reads
		// PursuitRange.
		SetSensorRanges(puppet.Type);
		// find mission area
		GameObject areaManager = GameObject.Find("MissionRoot");
		// With no MissionRoot object in the scene, one is created under this ship at sea level, so
		// the bounds check in Update always has a centre.
		if(areaManager == null)
		{
			areaManager = new GameObject("MissionRoot");
			areaManager.transform.position = new Vector3(puppet.myTransform.position.x, 0, puppet.myTransform.position.z);
		}
		areaRoot = areaManager.GetComponent<MissionRoot>();

		// An existing MissionRoot object without the component gets one with size 70, the radius
		// used by OutOfMissionBounds.
		if(areaRoot == null)
		{
			MissionRoot root = areaManager.AddComponent<MissionRoot>();
			root.size = 70;
			areaRoot = root;
		}

		if(puppet.DefendRange > 0)
		{
			DefendRange = puppet.DefendRange;
		}
		// should the ship be able to attack?
		if(puppet.CannonAmount > 0)
		{
			canAttack = true;
		}
		else canAttack = false;

		// start looking for targets
		if(canAttack)
			InvokeRepeating("Fire", .15f, .15f);

		AggroList = new List<AggroItem>();

		// Every ship of another faction is treated as hostile, except that ALLY ships never list
		// the PLAYER ship.
		foreach(_Ship s in SceneManager.ShipsOnScene)
		{
			if(puppet.Faction != s.Faction)
			{
				if(puppet.Faction == ShipFaction.ALLY && s.Faction == ShipFaction.PLAYER)
				{
					continue;
				}
				AggroList.Add(new AggroItem(s));
				// Each ship listed here gets a handler that drops its item and clears aggro_target
				// when it is destroyed, so the chase modes see a null target and pop.
				s.OnShipDestroyed += (_Ship obj) => {
					AggroItem item = AggroList.Find( (AggroItem i) => {return i.Target == s;});
					AggroList.Remove(item);
					if(aggro_target != null && aggro_target.Target == s)
					{
						aggro_target = null;
					}
				};
			}
		}

		SceneManager.OnShipRegisteredOnScene += HandleSceneManagerOnShipRegisteredOnScene;
		SceneManager.OnShipRemoveFromScene += HandleSceneManagerOnShipRemoveFromScene;
        // BaseMode is pushed first and StartMode on top, directly on the stack, so the PushMode
        // rules do not apply here.
        modes = new Stack<Mode>();
		modes.Push(puppet.BaseMode);
		modes.Push(puppet.StartMode);

		// setup escort and defend points
		if(puppet.StartMode == Mode.ESCORT)
		{
			escort = puppet.DefaultEscort;
		}
		else if(puppet.StartMode == Mode.DEFEND_AREA)
		{
			defendPoint = puppet.myTransform.position;
		}

		// GuardRange is raised to at least PursuitRange; with the defaults both are 20 and nothing
		// changes.
		if(GuardRange < PursuitRange)
		{
			GuardRange = PursuitRange;
		}
	}

	/// <summary>
	/// Retargets onto the attacker when it is on the aggro list, without changing mode. A hit is
	/// ignored while the player has ordered a pursuit, so that order holds.
	/// </summary>
	void HandlePuppetOnShipHit (_Ship s, int damage, float remainingHealth, float maxHealth, float healthPercentage, ShipFaction dmgOrigin, _Ship attacker)
	{
		if(attacker == null || modes.Peek() == Mode.PLAYER_PURSUIT)
			return;
		foreach(AggroItem item in AggroList)
		{
			if(item.Target == attacker)
			{
				aggro_target = item;
			}
		}
	}

	/// <summary>
	/// Drops every item for the removed ship; RemoveAll also handles duplicate entries.
	/// </summary>
	void HandleSceneManagerOnShipRemoveFromScene (_Ship s)
	{
		AggroList.RemoveAll( (AggroItem i) => {return i.Target == s;});
	}

	/// <summary>
	/// Ships that appear after Start are added with the same faction rule; unlike the ships seen in
	/// Start, they get no destroyed handler, and PurgeAggroList clears them once destroyed.
	/// </summary>
	void HandleSceneManagerOnShipRegisteredOnScene (_Ship s)
	{
		if(puppet.Faction != s.Faction)
		{
			if(puppet.Faction == ShipFaction.ALLY && s.Faction == ShipFaction.PLAYER)
			{
				return;
			}
			AggroList.Add(new AggroItem(s));
		}
	}


	/// <summary>
	/// A push is ignored when the mode is already on top, so calling it every frame stacks nothing.
	/// An important waypoint on top refuses every mode except RETURN_TO_MISSION_AREA, so only
	/// leaving the area can interrupt it.
	/// </summary>
	public void PushMode(Mode m)
	{
		if(modes.Count == 0) return;
		Mode top = modes.Peek();
		// return if same or return to area and top is important waypoint;
		if(top == m || (top == Mode.WAYPOINT_IMPORTANT && m != Mode.RETURN_TO_MISSION_AREA))
			return;
		modes.Push(m);


	}

	/// <summary>
	/// Without _override, WAYPOINT_IMPORTANT cannot be popped, so modes that pop themselves never
	/// drop an important waypoint; only the waypoint logic pops it, with _override true.
	/// </summary>
	public void PopMode(bool _override)
	{
		if(modes.Count == 0)
			return;
		if(!_override)
		{
			if(modes.Peek() != Mode.WAYPOINT_IMPORTANT)
				modes.Pop();
		}
		else modes.Pop();
	}

	bool OutOfMissionBounds()
	{
		if(Vector3.Distance(puppet.myTransform.position, areaRoot.myTransform.position) > areaRoot.size)
			return true;
        return false;
	}

	void Update()
	{
		// Returns before touching any state if the ship object or its transform is gone.
		if(puppet == null || puppet.myTransform == null) return;
		// Checked before the override and on every frame; PushMode's duplicate check keeps a
		// single RETURN_TO_MISSION_AREA on the stack while the ship stays outside.
		if(OutOfMissionBounds())
		{
			PushMode(Mode.RETURN_TO_MISSION_AREA);
		}
		if(movementOverride)
			return;
        if (modes == null)
            return;
        if (modes.Count == 0)
            return;

        switch (modes.Peek())
        {
		case Mode.INACTIVE:
			puppet.SetSpeed(0f);
			puppet.SetTurnValue(0f);
			break;
		case Mode.RETURN_TO_MISSION_AREA:
			// Full-rate turns outside plus or minus 5 degrees, then a proportional turn; an angle
			// of 4 degrees gives 4 * 0.5 / 90, about 0.022.
			float angleToArea = FindAngleToTarget(puppet.myTransform, areaRoot.myTransform);
			
			if(angleToArea > 5)
			{
				puppet.SetTurnValue(1f);
			}
			else if(angleToArea < -5)
			{
				puppet.SetTurnValue(-1f);
			}
			else
			{
				puppet.SetTurnValue(angleToArea * 0.5f/90f);
			}
			// The mode removes itself once back within the area, handing control to whatever it
			// interrupted.
			if(!OutOfMissionBounds())
			{
				modes.Pop();
			}
			break;
        case Mode.WAYPOINT_IMPORTANT:
			// With no waypoint yet, the route starts from the first one SceneManager gives for
			// null.
			if(CurrentWaypoint == null)
			{
				CurrentWaypoint = SceneManager.GetNextWaypoint(null);
			}
			if(CurrentWaypoint == null)
			{
				// No route at all: the important mode is force-popped and the ship falls back to
				// its base mode.
				PopMode(true);
				PushMode(puppet.BaseMode);
				break;
			}
			else
			{
				// Within WaypointArrivalRange the ship either moves to the next waypoint at full
				// speed or stops and waits until the current waypoint is marked completed.
				if(InRange(puppet.myTransform, CurrentWaypoint.transform, WaypointArrivalRange))
				{
					if(CurrentWaypoint.WaypointCompleted)
					{
						puppet.ActivateWaypointReached(CurrentWaypoint);
						CurrentWaypoint = SceneManager.GetNextWaypoint(CurrentWaypoint);
						puppet.SetMaxSpeed();
					}
					else
					{
						puppet.SetSpeed(0f);
					}
				}
				// End of route: the important waypoint is force-popped and the ship goes inactive.
				if(CurrentWaypoint == null)
				{
					PopMode(true);
					PushMode(Mode.INACTIVE);
					break;
				}
				float angleToTarget = FindAngleToTarget(puppet.myTransform, CurrentWaypoint.transform);
				float turnRate = GetSmoothTurnRate(angleToTarget);
				puppet.SetTurnValue(turnRate);
				break;
			}
		case Mode.WAYPOINT:
			{
				if(CurrentWaypoint == null)
				{
					CurrentWaypoint = SceneManager.GetNextWaypoint(null);
				}
				
				// No route: a normal pop, which does nothing if WAYPOINT_IMPORTANT is on top, and
				// target hunting is pushed instead.
				if(CurrentWaypoint == null)
				{
					PopMode(false);
					PushMode(Mode.LOOK_FOR_TARGETS);
					break;
				}
				else
				{
					if(InRange(puppet.myTransform, CurrentWaypoint.transform, WaypointArrivalRange))
					{
						if(CurrentWaypoint.WaypointCompleted)
						{
							puppet.ActivateWaypointReached(CurrentWaypoint);
							CurrentWaypoint = SceneManager.GetNextWaypoint(CurrentWaypoint);
							puppet.SetMaxSpeed();
						}
						else
						{
							puppet.SetSpeed(0f);
						}
					}
					if(CurrentWaypoint == null)
					{
						PopMode(false);
						break;
					}
				
					float angleToTarget = FindAngleToTarget(puppet.myTransform, CurrentWaypoint.transform);
					float turnRate = GetSmoothTurnRate(angleToTarget);
					puppet.SetTurnValue(turnRate);
				}

				// Unlike the important variant, normal waypoint travel checks each frame for the
				// nearest hostile within PursuitRange and breaks off to chase it, leaving WAYPOINT
				// beneath to resume.
				AggroItem targetInRange = FindTargetInRangeByRange(AggroList, PursuitRange);
				if( targetInRange != null)
				{
					aggro_target = targetInRange;
					PushMode(Mode.PURSUIT);
				}
			}
			break;
        case Mode.PURSUIT:
			// Pursuit ends when the target is gone or beyond PursuitRange; it steers while beyond
			// AttackRange and hands over to ATTACK inside it.
			if(aggro_target == null || aggro_target.Target == null || !InRange(puppet, aggro_target.Target, PursuitRange))
			{
                PopMode(false);
            }
			else if(!InRange(puppet, aggro_target.Target, AttackRange))
			{
                float angleToTarget = FindAngleToTarget(puppet.myTransform, aggro_target.Target.myTransform);
                float turnRate = GetSmoothTurnRate(angleToTarget);
                puppet.SetTurnValue(turnRate);
			}
			else
			{
				// engage in battle
                PushMode(Mode.ATTACK);
			}
			break;
        case Mode.ATTACK:
			// ATTACK keeps fighting out to BreakoffRange, which is larger than AttackRange for the
			// default values (5 and 7), so a target drifting just past AttackRange does not flip
			// the ship between modes every frame.
			if(aggro_target == null || aggro_target.Target == null || !InRange(puppet, aggro_target.Target, BreakoffRange))
			{
				PopMode(false);
			}
			else
			{
				Vector3 myFwd = puppet.myTransform.forward;
				Vector3 targetFwd = aggro_target.Target.myTransform.forward;
				float dot = Vector3.Dot(myFwd, targetFwd);
				// Forward vectors are reduced to -1 for opposite headings (over about 135 degrees
				// apart), 1 for the same heading (under about 45 degrees) and 0 between.
				int simple = SimplifyDotProduct(dot, -.707f, .707f);
				float targetSpeed = aggro_target.Target.MovementSpeed;

				// A negative angle means the target is off the left side, where the left broadside
				// fires; for example a target at local (-3, 0, 3) gives atan2(-3, 3) = -45
				// degrees.
				float angleToTarget = FindAngleToTarget(puppet.myTransform, aggro_target.Target.myTransform.position);
				float distance = Vector3.Distance(puppet.myTransform.position, aggro_target.Target.myTransform.position);
				if(simple == -1)
				{
					if(angleToTarget <= 0f)
					{
						if(!leftCannonsReady)
						{
							PushMode(Mode.WAIT_FOR_RELOAD);
						}
						// The closing distance scales with target size; a Fregata (1.5) gives 6 *
						// 1.5 = 9 units. Farther off, the ship only turns toward a target more
						// than 40 degrees off the bow; closer in, it turns hard away to open the
						// range.
						if(distance > 6 * GetTargetSize(aggro_target.Target.Type))
						{
							if(angleToTarget <= -40f)
							{
								puppet.SetTurnValue(-.75f);
							}
							else
							{
								puppet.SetTurnValue(0f);
							}
							
						}
						else 
						{
							puppet.SetTurnValue(1f);
						}
					}
					else if(angleToTarget > 0f)
					{
						if(!rightCannonsReady)
						{
							PushMode(Mode.WAIT_FOR_RELOAD);
						}
						if(distance > 6 * GetTargetSize(aggro_target.Target.Type))
						{
							if(angleToTarget >= 40f)
							{
								puppet.SetTurnValue(.75f);
							}
							else
							{
								puppet.SetTurnValue(0f);
							}
							
						}
						else 
						{
							puppet.SetTurnValue(-1f);
						}
					}
				}
				else if(simple == 1)
				{
					if(angleToTarget <= 0f)
					{
						// Same heading uses a tighter threshold, 5 times the target size, and no
						// reload check, with the same turn-toward and turn-away pattern.
						if(distance > 5 * GetTargetSize(aggro_target.Target.Type))
						{
							if(angleToTarget <= -40f)
							{
								puppet.SetTurnValue(-.75f);
							}
							else
							{
								puppet.SetTurnValue(0f);
							}
							
						}
						else 
						{
							puppet.SetTurnValue(1f);
						}
					}
					else if(angleToTarget > 0f)
					{
						if(distance > 5 * GetTargetSize(aggro_target.Target.Type))
						{
							if(angleToTarget >= 40f)
							{
								puppet.SetTurnValue(.75f);
							}
							else
							{
								puppet.SetTurnValue(0f);
							}
							
						}
						else 
						{
							puppet.SetTurnValue(-1f);
						}

					}
				}

				else if(simple == 0)
				{
					if(angleToTarget <= 0f)
					{
						if(!leftCannonsReady)
						{
							PushMode(Mode.WAIT_FOR_RELOAD);
						}
						else
						{
							// Crossing courses: the sign of the cross product's y component, which
							// shows which way the target's heading is rotated from ours, picks the
							// turn direction that brings the target onto that broadside.
							Vector3 cross = Vector3.Cross(puppet.myTransform.forward,
						                              aggro_target.Target.myTransform.forward);
							if(cross.y > 0)
							{
								puppet.SetTurnValue(1);
							}
							else
							{
								puppet.SetTurnValue(-1);
							}
						}

					}
					else if(angleToTarget > 0f)
					{
						if(!rightCannonsReady)
						{
							PushMode(Mode.WAIT_FOR_RELOAD);
						}
						Vector3 cross = Vector3.Cross(puppet.myTransform.forward,
						                              aggro_target.Target.myTransform.forward);
						if(cross.y > 0)
						{
							puppet.SetTurnValue(-1);
						}
						else
						{
							puppet.SetTurnValue(1);
						}
					}


				}
			}
			break;
        case Mode.ESCORT:
			if(escort == null)
			{
				PopMode(false);
			}
			else
			{
                if (escort.ai != null)
                    aggro_target = escort.ai.FindTargetByAggroInRange(escort.ai.AggroList, GuardRange);
				
				if(aggro_target != null && aggro_target.Target != null)
				{
					puppet.SetMaxSpeed();
					PushMode(Mode.PURSUIT);
				}
				else
				{
					// Outside FormationRange the ship steers for a station point chosen by
					// FindTargetPoint from the relative heading; inside, it steers at the escort
					// and copies its speed.
					if(!InRange(puppet, escort, FormationRange))
					{
						float dot = Vector3.Dot(puppet.myTransform.forward, escort.myTransform.forward);
						
						int simple = SimplifyDotProduct(dot, -.707f, .707f);
						
						Vector3 targetPoint = FindTargetPoint(puppet, escort, simple);
						
						float angleToTarget = FindAngleToTarget(puppet.myTransform, targetPoint);
						float turnRate = GetSmoothTurnRate(angleToTarget);
						puppet.SetTurnValue(turnRate);
					}
					else 
					{
		            	float angle = FindAngleToTarget(puppet.myTransform, escort.myTransform);
						float turnRate = GetSmoothTurnRate(angle);
							if(angle > 0)
							{
								puppet.SetTurnValue(turnRate);
							}
							else if(angle < 0)
							{
								puppet.SetTurnValue(turnRate);
							}
							else
							{
								puppet.SetTurnValue(0);
							}						
						if(escort.MovementSpeed != puppet.MovementSpeed)
						{
							puppet.MovementSpeed = escort.MovementSpeed;
						}
					}
				}
			}
			break;
		case Mode.DEFEND_AREA:
            // Targets are looked for within DefendRange of the ship's current position; with none,
            // the ship holds still.
            aggro_target = FindTargetInRangeByRange(AggroList, DefendRange);
			if(aggro_target != null && aggro_target.Target != null)
			{
				puppet.SetMaxSpeed();
                PushMode(Mode.PURSUIT_NO_RANGE_LIMIT);
			}
			else
			{
				puppet.SetSpeed(0f);
			}
			break;
		case Mode.PLAYER_PURSUIT:
			// A player-ordered pursuit has no range limit and ends only when the target is gone,
			// at which point its item is taken off the list.
			if(aggro_target == null || aggro_target.Target == null)
			{
				if(aggro_target != null)
				{
					AggroList.Remove(aggro_target);
				}
                PopMode(false);
			}
			else if(!InRange(puppet, aggro_target.Target, AttackRange))
			{
				float angleToTarget = FindAngleToTarget(puppet.myTransform, aggro_target.Target.myTransform);
				float turnRate = GetSmoothTurnRate(angleToTarget);
				puppet.SetTurnValue(turnRate);
			}
			else
			{
                PushMode(Mode.ATTACK);
			}
			break;
		case Mode.LOOK_FOR_TARGETS:
            // Highest aggro first, nearest on a tie; the nearest-ship search is a fallback, and an
            // empty result pops the mode.
            aggro_target = FindTargetByAggro(AggroList);
			if(aggro_target == null || aggro_target.Target == null)
			{
                aggro_target = FindTargetByRange(AggroList);
				if(aggro_target == null || aggro_target.Target == null)
				{
					aggro_target = null;
                    PopMode(false);
					break;
				}
			}
			
			if(aggro_target != null && aggro_target.Target != null)
			{
				PushMode(Mode.PURSUIT_NO_RANGE_LIMIT);
			}
			else
			{
				aggro_target = null;
				PopMode(false);
			}
			break;
		case Mode.PURSUIT_NO_RANGE_LIMIT:
			// Same as PURSUIT except that distance never ends the chase; only losing the target
			// does.
			if(aggro_target == null || aggro_target.Target == null)
			{
				aggro_target = null;
				PopMode(false);
			}
			else if(!InRange(puppet, aggro_target.Target, AttackRange))
			{
				float angleToTarget = FindAngleToTarget(puppet.myTransform, aggro_target.Target.myTransform);
				float turnRate = GetSmoothTurnRate(angleToTarget);
				puppet.SetTurnValue(turnRate);
			}
			else
			{
				PushMode(Mode.ATTACK);
			}
			break;
		case Mode.EVADE_COLLISION:
			if(collisionTransform == null)
			{
				PopMode(false);
				break;
			}
            float collisionAngle = FindAngleToTarget(puppet.myTransform, collisionTransform);

            // The ship turns away while the obstacle lies within 30 degrees either side of the
            // bow, for example left at 10 degrees; once it falls outside that cone, the obstacle
            // is forgotten and the mode pops.
            if (collisionAngle > 0f && collisionAngle < 30f)
            {
                puppet.SetTurnValue(-1f);
            }
            else if (collisionAngle < 0f && collisionAngle > -30f)
            {
                puppet.SetTurnValue(1f);
            }
            else
            {
                collisionTransform = null;
                PopMode(false);
            }
			break;
		case Mode.WAIT_FOR_RELOAD:
			// Without a target there is nothing to wait out; the mode also pops once both
			// broadsides report ready through CheckCannonState.
			if(aggro_target == null || aggro_target.Target == null)
			{
				PopMode(false);
				break;
			}
			if(leftCannonsReady && rightCannonsReady)
			{
				PopMode(false);
			}

                if (puppet == null || puppet.myTransform == null)
                {
                    return;
                }
                Vector3 fromTarget = puppet.myTransform.position - aggro_target.Target.myTransform.position;
                float reloadAngle = FindAngleToTarget(puppet.myTransform, fromTarget);
                Debug.Log(fromTarget + " " + reloadAngle);
                // The ship turns at full rate while the computed angle is beyond 20 degrees either
                // way and holds straight inside that band.
                if(reloadAngle > 20f)
                {
                    puppet.SetTurnValue(1f);
                }
                else if (reloadAngle < -20f)
                {
                    puppet.SetTurnValue(-1f);
                }
                else puppet.SetTurnValue(0f);
			
			break;

        }

		// Runs after every mode, so destroyed targets are dropped and newly arrived hostiles added
		// before the next frame's selection.
		PurgeAggroList();
		RebuildAggroList();
	}

	void PurgeAggroList()
	{
        // Destroyed Unity objects compare equal to null, so this removes items whose ship has been
        // destroyed.
        AggroList.RemoveAll( i=> i.Target == null);
	}

	/// <summary>
	/// Adds any hostile scene ship not yet listed, using the same faction rule as Start, so the
	/// list recovers from missed registration events.
	/// </summary>
	void RebuildAggroList()
	{
		bool contains = false;

		foreach(_Ship s in SceneManager.ShipsOnScene)
		{
			if(s.Faction == puppet.Faction || (puppet.Faction == ShipFaction.ALLY && s.Faction == ShipFaction.PLAYER))
			{
				continue;
			}
			else
			{
				foreach(AggroItem item in AggroList)
				{
					if(item.Target == s)
					{
						contains = true;
					}
				}
				if(!contains)
				{
					AggroList.Add(new AggroItem(s));
				}
				// The flag is reset for each ship, so one match does not hide later missing ships.
				contains = false;
			}
		}
	}

	// if a ship is being destroyed, remove him from the aggro list
	void RemoveFromAggroList(_Ship s)
	{
		// Removes only the first item for the ship, unlike
		// HandleSceneManagerOnShipRemoveFromScene.
		if(s == null) return;
		AggroItem item = AggroList.Find( i => i.Target == s);
		if(item != null)
		{
			AggroList.Remove(item);
		}
	}

	/// <summary>
	/// A 4-unit ray straight ahead; a hit is saved in collisionTransform, which EVADE_COLLISION
	/// steers away from.
	/// </summary>
	bool CheckForwardCollision()
	{
		RaycastHit hit;

		if(Physics.Raycast(new Ray(puppet.myTransform.position, puppet.myTransform.forward), out hit, 4f))
		{
			collisionTransform = hit.transform;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sweeps a radius-1 capsule, spanning from 2 units left to 2 units right and 2 units ahead,
	/// forward 10 units. It returns 1 when the hit lies to the right, -1 when to the left or dead
	/// ahead, and 0 when nothing or only this ship is hit.
	/// </summary>
	int EvadeCollision()
	{
		RaycastHit hit;
		// perform a cast between 2 units left and front and 2 units right and front
		Vector3 start = puppet.myTransform.position - puppet.myTransform.right * 2 + puppet.myTransform.forward * 2;
		Vector3 end = puppet.myTransform.position + puppet.myTransform.right * 2 + puppet.myTransform.forward * 2;

		if(Physics.CapsuleCast(start, end, 1, puppet.myTransform.forward, out hit, 10))
		{
			if(hit.transform != puppet.myTransform)
			{
				float angle = FindAngleToTarget(puppet.myTransform, hit.transform);
				if(angle > 0)
				{
					return 1;
				}
				else return -1;
			}
		}
		return 0;

	}

	/// <summary>
	/// Picks the escort's station point from the simplified dot of the two headings. Crossing (0)
	/// aims 5 * _TargetSpeed ahead of the target; same heading (1) aims at a slot beside and behind
	/// it; opposite (-1) aims at a slot beside and ahead of it.
	/// </summary>
	Vector3 FindTargetPoint(_Ship self, _Ship target, int simplifiedDot)
	{

		
		if(simplifiedDot == 0)
		{
			return target.myTransform.position + (5f*target._TargetSpeed * target.myTransform.forward);
		}
		else if(simplifiedDot == 1)
		{
			// if the target is behind your ship
			Vector3 relPos = self.myTransform.InverseTransformPoint(target.myTransform.position);
			if(relPos.z < 0)
			{
				if(Vector3.Distance(Vector3.zero, relPos) < 5)
				{
					return self.myTransform.forward * 5f;
				}
				else return target.myTransform.position + (5f*target._TargetSpeed * target.myTransform.forward);
			}
		
			// Side slots lie 1 unit behind the target and 3 to either side; for a target at the
			// origin facing +z they are (-3, 0, -1) and (3, 0, -1), and the nearer one is used.
			Vector3 leftPoint = target.myTransform.position + target.myTransform.forward * (-1) + -target.myTransform.right * 3;
			Vector3 rightPoint = target.myTransform.position + target.myTransform.forward * (-1) + target.myTransform.right * 3;
			if(Vector3.Distance(puppet.myTransform.position, leftPoint) < Vector3.Distance(puppet.myTransform.position, rightPoint))
			{
				return leftPoint;
			}
			else return rightPoint;
			
		}
		else if(simplifiedDot == -1)
		{
			// |target| is heading in the oposite direction

			Vector3 leftPoint = target.myTransform.position + target.myTransform.forward * 2 + -target.myTransform.right * 3;
			Vector3 rightPoint = target.myTransform.position + target.myTransform.forward * 2 + target.myTransform.right * 3;
			if(Vector3.Distance(puppet.myTransform.position, leftPoint) < Vector3.Distance(puppet.myTransform.position, rightPoint))
			{
				return leftPoint;
			}
			else return rightPoint;
			
		}
		else return Vector3.zero;

	}

	float DotBetweenTransforms(Transform t1, Transform t2)
	{
		if(t1 == null || t2 == null)
			return 0;

		Vector3 fwd1 = t1.TransformDirection(t1.forward);
		Vector3 fwd2 = t2.TransformDirection(t2.forward);
		return Vector3.Dot(fwd1, fwd2);
	}

	/// <summary>
	/// Returns -1 below minVal, 1 above maxVal and 0 in between, boundaries included; with the plus
	/// or minus 0.707 used here, a dot of 0.5 gives 0.
	/// </summary>
	int SimplifyDotProduct(float dot, float minVal, float maxVal)
	{
		
		if(dot < minVal)
		{
			return -1;
		}
		else if(dot > maxVal)
		{
			return 1;
		}
		else return 0;
	}

	/// <summary>
	/// globalFireBlock is read only at the start, so both broadsides can fire in the same call.
	/// Each side prefers incendiary shot on a target not yet burning, then chain shot on a target
	/// with undamaged sails, then standard shot if that side is ready.
	/// </summary>
	void Fire()
	{
		if(globalFireBlock)
		{
			return;
		}

		// Refreshes the readiness flags from the ship's loaded percentages before any side is
		// checked.
		CheckCannonState();
		_Ship targetHit = CheckLineOfFire(FireDirection.LEFT);
		if(targetHit != null)
		{
			if(incedinaryReady && hasIncedinaryAmmo && !targetHit._onFire)
			{
				// Special shot is selected only around the FireCannons call and reset to standard
				// after it, so the side's readiness flag is left untouched by special volleys.
				puppet.SelectedCannonball = CannonballType.INCEDINARY;
				FireCannons(FireDirection.LEFT);
				puppet.SelectedCannonball = CannonballType.STANDARD;
				globalFireBlock = true;
				_globalFireTimer.Activate();
			}
			else if(sailBreakerReady && hasSailBreakerAmmo && !targetHit._sailsDamaged)
			{
				puppet.SelectedCannonball = CannonballType.CHAIN;
				FireCannons(FireDirection.LEFT);
				puppet.SelectedCannonball = CannonballType.STANDARD;
				globalFireBlock = true;
				_globalFireTimer.Activate();
			}
			else if(leftCannonsReady)
			{
				FireCannons(FireDirection.LEFT);
				globalFireBlock = true;
				_globalFireTimer.Activate();
			} 
		}
		targetHit = CheckLineOfFire(FireDirection.RIGHT);
		if(targetHit != null)
		{
			if(incedinaryReady && hasIncedinaryAmmo && !targetHit._onFire)
			{
				puppet.SelectedCannonball = CannonballType.INCEDINARY;
				FireCannons(FireDirection.RIGHT);
				puppet.SelectedCannonball = CannonballType.STANDARD;
				globalFireBlock = true;
				_globalFireTimer.Activate();
			}
			else if(sailBreakerReady && hasSailBreakerAmmo && !targetHit._sailsDamaged)
			{
				puppet.SelectedCannonball = CannonballType.CHAIN;
				FireCannons(FireDirection.RIGHT);
				puppet.SelectedCannonball = CannonballType.STANDARD;
				globalFireBlock = true;
				_globalFireTimer.Activate();
			}
			else if(rightCannonsReady)
			{
				FireCannons(FireDirection.RIGHT);
				globalFireBlock = true;
				_globalFireTimer.Activate();
			}
		}


	}

	/// <summary>
	/// Casts a level ray from height 0.5 out of the chosen broadside for FiringSensorRange units,
	/// and considers only the first collider hit. A hit without a _Ship gives null; otherwise the
	/// ship is returned only when hostile to this faction, and for any other faction of this ship
	/// the hit ship is returned as is.
	/// </summary>
	_Ship CheckLineOfFire(FireDirection dir)
	{
		Vector3 rayDirection;
		if(dir == FireDirection.LEFT)
		{
			rayDirection = puppet.myTransform.TransformDirection(-Vector3.right);
		}
		else rayDirection = puppet.myTransform.TransformDirection(Vector3.right);
		rayDirection.y = 0;
		Vector3 rayStart = puppet.myTransform.position;
		rayStart.y = .5f;
		Ray ray = new Ray(rayStart, rayDirection);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, FiringSensorRange))
		{
			_Ship ship = hit.transform.GetComponent<_Ship>();
			if(ship == null) return null;
			if(puppet.Faction == ShipFaction.ENEMY)
			{
				if(ship.Faction == ShipFaction.ENEMY)
				{
					return null;
				}
				else if(ship.Faction == ShipFaction.PLAYER || ship.Faction == ShipFaction.ALLY)
				{
					return ship;
				}
			}
			else if(puppet.Faction == ShipFaction.PLAYER || puppet.Faction == ShipFaction.ALLY)
			{
				if(ship.Faction == ShipFaction.PLAYER || ship.Faction == ShipFaction.ALLY)
				{
					return null;
				}
				else return ship;
			}
			return ship;
		}
		return null;
	}

	/// <summary>
	/// Only a standard volley clears the side's ready flag, which CheckCannonState sets again once
	/// that side is over 70 percent loaded.
	/// </summary>
	void FireCannons(FireDirection direction)
	{
		switch(direction)
		{
		case FireDirection.LEFT:
			puppet.FireLeft ();
			if(puppet.SelectedCannonball == CannonballType.STANDARD)
			leftCannonsReady = false;
			break;
		case FireDirection.RIGHT:
			puppet.FireRight ();
			if(puppet.SelectedCannonball == CannonballType.STANDARD)
			rightCannonsReady = false;
			break;

		}
	}

	/// <summary>
	/// Returns the first hostile ship in scene order closer than range to relativeTo, not the
	/// nearest one. Enemy ships look for PLAYER or ALLY ships; every other faction looks for ENEMY
	/// ships.
	/// </summary>
	_Ship LookForTargets(float range, _Ship relativeTo)
	{
		if(puppet.Faction == ShipFaction.ENEMY)
		{
			foreach(_Ship s in SceneManager.ShipsOnScene)
			{
				if(s.Faction == ShipFaction.PLAYER || s.Faction == ShipFaction.ALLY)
				{
					float distance = Vector3.Distance(relativeTo.transform.position, s.transform.position);
					if(distance < range)
					{
						return s;
					}
				}
			}
			return null;
		}
		else
		{
			foreach(_Ship s in SceneManager.ShipsOnScene)
			{
				if(s.Faction == ShipFaction.ENEMY)
				{
					float distance = Vector3.Distance(relativeTo.transform.position, s.transform.position);
					if(distance < range)
					{
						return s;
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Readiness is only ever set here, at over 70 percent loaded, for example 0.75; it is cleared
	/// in FireCannons.
	/// </summary>
	void CheckCannonState()
	{
		if(puppet.LeftCannonsLoadedPercent > .7f)
		{
			leftCannonsReady = true;
		}
		if(puppet.RightCannonsLoadedPercent > .7f)
		{
			rightCannonsReady = true;
		}
	}
	
	/// <summary>
	/// Stops the ship and turns it away from the blocked side, with a positive angle giving a left
	/// turn. The override keeps Update from steering until HandleOnMovementUnblocked.
	/// </summary>
	public void HandleOnMovementBlocked(float angle)
	{
		movementOverride = true;
		puppet.MovementSpeed = 0f;
		if(angle > 0f)
			puppet.SetTurnValue(-1f);
		else puppet.SetTurnValue(1f);
	}

	/// <summary>
	/// Turns toward the sign of the angle: negative gives -1, zero or positive gives 1.
	/// </summary>
	public void HandleOnSideCollision(float angle)
	{
		if(angle < 0f)
		{
			puppet.SetTurnValue(-1f);
		}
		else
		{
			puppet.SetTurnValue(1f);
		}
	}

	/// <summary>
	/// Signed yaw from this transform's forward to the target in degrees, within -180 to 180,
	/// positive to the right; a target dead astern gives 180. Either transform being null gives 0.
	/// </summary>
	public float FindAngleToTarget(Transform myTransform, Transform targetTransform)
	{
		if(myTransform == null || targetTransform == null)
			return 0f;
		Vector3 relativePoint = myTransform.InverseTransformPoint(targetTransform.position);
		return Mathf.Atan2(relativePoint.x, relativePoint.z) * Mathf.Rad2Deg;
	}

	public float FindAngleToTarget(Transform myTransform, Vector3 targetPosition)
	{
		Vector3 relativePoint = myTransform.InverseTransformPoint(targetPosition);
		return Mathf.Atan2(relativePoint.x, relativePoint.z) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// All InRange overloads use a strict less-than, so a target exactly at range is out of range.
	/// </summary>
	public bool InRange(Vector3 v1, Vector3 v2, float range)
	{
		if(Vector3.Distance(v1, v2) < range)
		{
			return true;
		}
		return false;
	}

	public bool InRange(Transform t1, Transform t2, float range)
	{
		if(Vector3.Distance(t1.position, t2.position) < range)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false when either ship is null, which lets the mode checks treat a vanished target
	/// as out of range.
	/// </summary>
	public bool InRange(_Ship s1, _Ship s2, float range)
	{
		if(s1 != null && s2 != null)
		{
			return Vector3.Distance(s1.myTransform.position, s2.myTransform.position) < range;
		}
		else return false;
	}

	public float GetDistance(Transform t1, Transform t2)
	{
		return Vector3.Distance(t1.position, t2.position);
	}

	/// <summary>
	/// Reads both transforms, so both ships must be non-null.
	/// </summary>
	public float GetDistance(_Ship s1, _Ship s2)
	{
		return Vector3.Distance(s1.myTransform.position, s2.myTransform.position);
	}

	/// <summary>
	/// Find the target by its aggro. In case of a tie with 2 or more ships
	/// the closest of them is returned. 
	/// </summary>
	/// <returns>The target by aggro.</returns>
	/// <param name="items">Items.</param>
	public AggroItem FindTargetByAggro(List<AggroItem> items)
	{
		// Tracks the items sharing the highest aggro seen so far; for aggro values [2, 5, 5, 1]
		// the two items at 5 remain and FindTargetByRange picks the nearer of them.
		if(items.Count == 0) return null;
		if(items.Count == 1) return items[0];

		else
		{
			List<AggroItem> sameAggroItems = new List<AggroItem>();
			sameAggroItems.Add(items[0]);
			for(int i = 1; i < items.Count; i++)
			{
				if(items[i].Aggro == sameAggroItems[0].Aggro)
				{
					sameAggroItems.Add(items[i]);
				}
				else if(items[i].Aggro > sameAggroItems[0].Aggro)
				{
					sameAggroItems.Clear();
					sameAggroItems.Add(items[i]);

				}

			}

			if(sameAggroItems.Count == 0)
				return null;
			if(sameAggroItems.Count == 1)
				return sameAggroItems[0];
			return FindTargetByRange(sameAggroItems);
		}
	}

	/// <summary>
	/// Find the taget by its range. it returns the target with the shortest range.
	/// </summary>
	/// <returns>The target by range.</returns>
	/// <param name="items">Items.</param>
	public AggroItem FindTargetByRange(List<AggroItem> items)
	{
		// Returns the nearest item, with the earlier one winning an exact tie. Every Target must
		// be non-null, since GetDistance reads it.
		if(items.Count == 0) return null;
		if(items.Count == 1) return items[0];

		AggroItem target = items[0];
		float range = GetDistance(puppet, target.Target);
		for(int i = 1; i < items.Count; i++)
		{
			float newRange;
			if((newRange = GetDistance(puppet, items[i].Target)) < range)
			{
				range = newRange;
				target = items[i];
			}
		}

        return target;
	}

	/// <summary>
	/// Finds the target in range. The closest target in range is returned.
	/// </summary>
	/// <returns>The target in range.</returns>
	/// <param name="items">Items.</param>
	/// <param name="maxRange">Max range.</param>
	public AggroItem FindTargetByAggroInRange(List<AggroItem> items, float maxRange)
	{
		// Filters to items with a live target strictly within maxRange of this AI's ship and
		// returns the nearest of them; the loop body returns on its first pass, and aggro scores
		// are not read.
		if(items.Count == 0) return null;
		if(items.Count == 1)
		{
			if(items[0].Target == null) return null;
			return GetDistance(puppet, items[0].Target) < maxRange? items[0] : null;
		}
		
		else
		{
			float currentMin = float.MaxValue;

			for(int range = 0;range < items.Count;)
			{
				List<AggroItem> validItems = new List<AggroItem>();

				foreach(AggroItem item in items)
				{
					if(item.Target == null)
					{
						continue;
					}
					if(GetDistance(puppet, item.Target) < maxRange)
					{
						validItems.Add(item);
					}
				}
				if(validItems.Count == 0)
					return null;
				if(validItems.Count == 1)
					return validItems[0];
				AggroItem target = validItems[0];
				float distance = GetDistance(puppet, target.Target);
				for(int i = 1; i < validItems.Count; i++)
				{
					float newRange;
					if((newRange = GetDistance(puppet, validItems[i].Target)) < distance)
					{
						target = validItems[i];
						distance = newRange;
					}
				}

				return target;
			}
			return null;
		}
	}

	/// <summary>
	/// Finds the target in range by range. The closest target in range is returned.
	/// </summary>
	/// <returns>The closest target in range.</returns>
	/// <param name="items">Items.</param>
	/// <param name="maxRange">Max range.</param>
	public AggroItem FindTargetInRangeByRange(List<AggroItem> items, float maxRange)
	{
		// InRange drops items with a null Target, so only live ships within maxRange are compared,
		// and the nearest of them is returned.
		if(items.Count == 0) return null;
		if(items.Count == 1) return InRange(puppet, items[0].Target, maxRange)? items[0] : null;

		else
		{
			List<AggroItem> validItems = new List<AggroItem>();
			foreach(AggroItem item in items)
			{
				if(InRange(puppet, item.Target, maxRange))
				{
					validItems.Add(item);
				}
			}
			if(validItems.Count == 0)
				return null;
			if(validItems.Count == 1)
				return validItems[0];
			AggroItem target = validItems[0];
			float distance = GetDistance(puppet, target.Target);
			for(int i = 1; i < validItems.Count; i++)
			{
				float newRange;
				if((newRange = GetDistance(puppet, validItems[i].Target)) < distance)
				{
					distance = newRange;
					target = validItems[i];
				}
			}
			return target;
		}

	}

	/// <summary>
	/// Within 2 degrees either side the result is 0, so small errors cause no corrections;
	/// otherwise the rate is proportional, with 90 degrees giving 0.5 and 180 giving 1, and the
	/// sign kept.
	/// </summary>
	public float GetSmoothTurnRate(float angle)
	{
		if(angle > -2f && angle < 2f)
		{
			return 0;
		}
		float abs = Mathf.Abs(angle);
		if(angle > 0)
			return abs * .5f/90f;
		else return -(abs * .5f/90f);
	}
	
	/// <summary>
	/// Any positive ammo count marks incendiary shot available; zero or less marks it unavailable.
	/// </summary>
	void HandlePuppetOnIncedinaryAmmoValueChanged (int val)
	{
		if(val > 0)
		{
			hasIncedinaryAmmo = true;
		}
		else hasIncedinaryAmmo = false;
	}

	void HandlePuppetOnIncedinaryFired ()
	{
		incedinaryReady = false;
	}

	void HandlePuppetOnIncedinaryReloaded ()
	{
		incedinaryReady = true;
	}
	
	void HandlePuppetOnSailBreakerAmmoValueChanged (int val)
	{
		if(val > 0)
		{
			hasSailBreakerAmmo = true;
		}
		else hasSailBreakerAmmo = false;
	}
	
	void HandlePuppetOnSailBreakerFired ()
	{
		sailBreakerReady = false;
	}
	
	void HandlePuppetOnSailBreakerReloaded ()
	{
		sailBreakerReady = true;
	}

	/// <summary>
	/// Called by _globalFireTimer's OnTimerDone, re-enabling Fire one second after the last volley.
	/// </summary>
	void HandleOnGlobalBlockTimerDone()
	{
		globalFireBlock = false;
	}



	void HandlePuppetOnLeftCannonsReloaded ()
	{
	}
	
	void HandlePuppetOnRightCannonsReloaded ()
	{
	} 
	
	public void UnregisterTarget()
	{
		target = null;
	}

	/// <summary>
	/// Only ALLY ships accept an escort, and only an ALLY or PLAYER ship; the mode stack is not
	/// changed here.
	/// </summary>
	public void RegisterEscort(_Ship newEscort)
	{
		if(puppet.Faction == ShipFaction.ALLY)
		{
			if(newEscort.Faction == ShipFaction.ALLY || newEscort.Faction == ShipFaction.PLAYER)
			{
				escort = newEscort;
				target = null;
			}
		}
	}

	public void UnregisterEscort()
	{
		escort = null;
		target = null;
	}
	
	/// <summary>
	/// A player order pushes PLAYER_PURSUIT, which ignores PursuitRange and blocks retargeting on
	/// hits; otherwise the range-limited PURSUIT is pushed. The target is set even when PushMode
	/// refuses the push because an important waypoint is on top.
	/// </summary>
	public void RegisterTarget(_Ship newTarget, bool byPlayer)
	{
		
		if(byPlayer)
		{
			escort = null;
			aggro_target = new AggroItem(0, newTarget);
			PushMode(Mode.PLAYER_PURSUIT);
		}
		else
		{
			escort = null;
			aggro_target = new AggroItem(0, newTarget);
			PushMode(Mode.PURSUIT);
		}
		escort = null;

	}



	#region Event handling movement blocking
	/// <summary>
	/// Ends the override set by HandleOnMovementBlocked, restoring full speed so mode logic resumes
	/// on the next Update.
	/// </summary>
	public void HandleOnMovementUnblocked()
	{
		movementOverride = false;
		puppet.SetMaxSpeed();
	}

	/// <summary>
	/// Size multiplier used for ATTACK's closing distances: Pinki and Holk 1, Fregata 1.5, every
	/// other type 2.
	/// </summary>
	float GetTargetSize(ShipType type)
	{
		if(type == ShipType.Pinki || type == ShipType.Holk)
			return 1;
		if(type == ShipType.Fregata)
			return 1.5f;
		else return 2;
	}

	/// <summary>
	/// Ship types not listed keep the field defaults; only Galeon and ShipOfTheLine raise
	/// BreakoffRange, which keeps it above their larger AttackRange.
	/// </summary>
	void SetSensorRanges(ShipType type)
	{
		switch(type)
		{
			case ShipType.Fregata:
			AttackRange = 7;
			FiringSensorRange = 8;
			break;
			case ShipType.Galeon:
			AttackRange = 9;
			BreakoffRange = 11;
			FiringSensorRange = 10;
			break;
			case ShipType.Holk:
			AttackRange = 5;
			FiringSensorRange = 6;
			break;
			case ShipType.Pinki:
			AttackRange = 4;
			FiringSensorRange = 4;
			break;
			case ShipType.ShipOfTheLine:
			AttackRange = 8;
			BreakoffRange = 10;
			FiringSensorRange = 12;
			break;
			
		}
	}
	#endregion
}
