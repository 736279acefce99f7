using UnityEngine;

/// <summary>
/// Ship detector also known as radar
/// </summary>
public class AIRadar {
    public AIRadar() {
    }

    /// <summary>
    /// Find the closest ship behind the detector.
    /// </summary>
    public _Ship FindClosestEnemy(_Ship ship) {
        // Starting from float.MaxValue lets any ship at a finite distance qualify, so the search
        // has no range limit.
        return FindClosestEnemy(float.MaxValue, ship);
    }

    /// <summary>
    /// Find the closest ship, range limited by detector.
    /// </summary>
    public _Ship FindClosestEnemy(float range, _Ship ship) {
        _Ship result = null;
        // Only ships strictly closer than range can be returned; with none in range, or no
        // candidates at all, the result is null.
        float distance = range;

        foreach (_Ship currentShip in SceneManager.ShipsOnScene) {
            if (currentShip == ship) continue;
            // ALLY and PLAYER count as one side, so each side skips its own ships. A faction other
            // than these three passes both checks.
            if (ship.Faction == ShipFaction.ENEMY && currentShip.Faction == ShipFaction.ENEMY) continue;
            if ((ship.Faction == ShipFaction.ALLY || ship.Faction == ShipFaction.PLAYER) && (currentShip.Faction == ShipFaction.ALLY || currentShip.Faction == ShipFaction.PLAYER)) continue;
            float dist = Vector3.Distance(ship.myTransform.position, currentShip.myTransform.position);
            // Strict less-than keeps the first ship found when two are at equal distance.
            if (dist < distance) {
                distance = dist;
                result = currentShip;
            }
        }

        return result;
    }

    /// <summary>
    /// Find the closest friendly ship behid the detector.
    /// </summary>
    public _Ship FindClosestAlly(_Ship ship) {
        return FindClosestAlly(float.MaxValue, ship);
    }

    /// <summary>
    /// Find the closest ship of the same faction, range limited by detector.
    /// </summary>
    public _Ship FindClosestAlly(float range, _Ship ship) {
        _Ship result = null;
        float distance = range;

        foreach (_Ship currentShip in SceneManager.ShipsOnScene) {
            if (currentShip == ship) continue;
            // Only same-side ships are kept: ENEMY with ENEMY, and ALLY and PLAYER together.
            if (ship.Faction == ShipFaction.ENEMY && currentShip.Faction != ShipFaction.ENEMY) continue;
            if ((ship.Faction == ShipFaction.ALLY || ship.Faction == ShipFaction.PLAYER) && (currentShip.Faction != ShipFaction.ALLY && currentShip.Faction != ShipFaction.PLAYER)) continue;
            float dist = Vector3.Distance(ship.myTransform.position, currentShip.myTransform.position);
            if (dist < distance) {
                distance = dist;
                result = currentShip;
            }
        }

        return result;
    }
}
