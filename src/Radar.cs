/*
 * Tracks which non-player ships come within CombatDistance of the player's ship and picks one
 * enemy as the current target. Start registers the radar with SceneManager and subscribes to
 * player-ship changes and ship registration. Each frame, Update drops a target that has left
 * range, reports newly detected ships and, when no target is held, selects the closest enemy in
 * range. Player hits and ship destruction, received through events on enemy ships, switch or clear
 * the target between frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public delegate void ShipInRange(_Ship ship);
public delegate void DetectShip(_Ship ship);

/**
 * Ship proximity detection class
 * Used to check what ships are in detection range
 **/
public class Radar : MonoBehaviour
{

    public event ShipInRange OnShipInRange;
    public event EmptyDelegate OnNoShipsInRange;
    public event DetectShip OnDetectShip;

    private List<_Ship> DetectedShips;
    private _Ship currentTarget;
    private _Ship controlledShip;

    public float CombatDistance;

    // Use this for initialization
    void Start()
    {
        DetectedShips = new List<_Ship>();

        SceneManager.SetRadar(this);

        SceneManager.OnPlayerShipSet += HandleSceneManagerOnPlayerShipSet;
        SceneManager.OnPlayerShipReset += HandleSceneManagerOnPlayerShipReset;

        SceneManager.OnShipRegisteredOnScene += HandleSceneManagerOnShipRegisteredOnScene;
    }

    /// <summary>
    /// Only enemy ships get hit and destroyed handlers, so hits on allies never reach
    /// HandleSOnShipHit.
    /// </summary>
    void HandleSceneManagerOnShipRegisteredOnScene(_Ship s)
    {
        if (s.Faction != ShipFaction.ENEMY)
            return;

        s.OnShipHit += HandleSOnShipHit;
        s.OnShipDestroyed += HandleSOnShipDestroyed;
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs until SceneManager has reported a player ship, because every distance is
        // measured from controlledShip.
        if (IsControlling)
        {
            if (currentTarget != null)
            {
                if (!InRange(controlledShip, currentTarget, CombatDistance))
                {
                    if (OnNoShipsInRange != null)
                        OnNoShipsInRange();

                    currentTarget = null;
                }
            }

            if (SceneManager.ShipsOnScene != null && SceneManager.ShipsOnScene.Count > 0)
            {
                foreach (_Ship s in SceneManager.ShipsOnScene)
                {
                    if (s.Faction == ShipFaction.PLAYER)
                        continue;

                    // DetectedShips is only ever added to, so OnDetectShip fires once per ship for
                    // the radar's lifetime. Allied ships are included, because they are not
                    // filtered out here.
                    if (InRange(controlledShip, s, CombatDistance) && !DetectedShips.Contains(s))
                    {
                        DetectedShips.Add(s);

                        if (OnDetectShip != null)
                            OnDetectShip(s);
                    }
                }
            }

            // A target dropped above can be replaced in the same frame, so listeners may get
            // OnNoShipsInRange followed directly by OnShipInRange.
            if (currentTarget == null)
            {
                currentTarget = FindClosestTarget();

                if (currentTarget != null && OnShipInRange != null)
                    OnShipInRange(currentTarget);
            }


        }
    }

    public bool IsControlling
    {
        get { return controlledShip != null; }
    }

    bool InRange(_Ship _from, _Ship _to, float range)
    {
        float dist = DistanceToTarget(_from, _to);

        if (dist < range)
            return true;
        else
            return false;
    }

    float DistanceToTarget(_Ship _from, _Ship _to)
    {
        return Vector3.Distance(_from.transform.position, _to.transform.position);
    }

    /// <summary>
    /// The search radius starts at CombatDistance, so only enemies strictly closer than that
    /// qualify. For example, with CombatDistance 50 and enemies at 30 and 20, the one at 20 is
    /// returned; with none under 50, the result is null.
    /// </summary>
    _Ship FindClosestTarget()
    {
        float closestRange = CombatDistance;
        _Ship closestTarget = null;

        foreach (_Ship s in SceneManager.ShipsOnScene)
        {
            if (s.Faction == ShipFaction.ENEMY)
            {
                float distance = DistanceToTarget(controlledShip, s);

                if (distance < closestRange)
                {
                    closestRange = distance;
                    closestTarget = s;
                }
            }
        }

        return closestTarget;
    }

    void HandleSceneManagerOnPlayerShipReset()
    {
        controlledShip = null;
    }

    void HandleSceneManagerOnPlayerShipSet(_Ship player)
    {
        controlledShip = player;
    }

    /// <summary>
    /// A ship that the player hits becomes the target right away, even if it is outside the
    /// range-based search.
    /// </summary>
    void HandleSOnShipHit(_Ship s, int damage, float remainingHealth, float maxHealth, float healthPercentage, ShipFaction dmgOrigin, _Ship attacker)
    {
        if ((currentTarget == null || s != currentTarget) &&
            dmgOrigin == ShipFaction.PLAYER &&
            s.Faction != ShipFaction.ALLY && 
            s.Faction != ShipFaction.PLAYER)
        {
            currentTarget = s;

            if (OnShipInRange != null)
                OnShipInRange(currentTarget);
        }
    }

    void HandleSOnShipDestroyed(_Ship s)
    {
        if (currentTarget == s)
        {
            currentTarget = null;

            if (OnNoShipsInRange != null)
                OnNoShipsInRange();
        }
    }
}
