/*
 * Provides horizontal raycast helpers. Both clear the vertical part of the direction so the ray
 * runs level. One reports whether anything at all lies within the given distance. The other
 * reports whether the first hit is not a ship on the caller's side.
 */
using UnityEngine;

public static class RaycastUtility {
    public static bool Raycast(Vector3 origin, Vector3 direction, float distance) {
        // direction is a value-type parameter, so clearing y does not change the caller's vector.
        direction.y = 0;
        Ray ray = new Ray(origin, direction);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, distance)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true when the first hit is not on the caller's side, with ALLY and PLAYER counted as
    /// one side.
    /// </summary>
    public static bool RaycastByFaction(Vector3 origin, Vector3 direction, float distance, ShipFaction faction) {
        direction.y = 0;
        Ray ray = new Ray(origin, direction);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, distance)) {
            _Ship ship = hit.transform.GetComponent<_Ship>();
            if (ship == null) {
                // Any hit object without a _Ship component counts as blocking and returns true.
                return true;
            }
            if (faction == ShipFaction.ENEMY) {
                if (ship.Faction == ShipFaction.ENEMY) {
                    return false;
                } else if (ship.Faction == ShipFaction.PLAYER || ship.Faction == ShipFaction.ALLY) {
                    return true;
                }
            } else if (faction == ShipFaction.PLAYER || faction == ShipFaction.ALLY) {
                if (ship.Faction == ShipFaction.PLAYER || ship.Faction == ShipFaction.ALLY) {
                    return false;
                } else {
                    return true;
                }
            }

            // Reached when the caller's faction is none of ENEMY, PLAYER or ALLY, or when an ENEMY
            // caller hits a ship of some other faction.
            return true;
        }

        return false;
    }
}
