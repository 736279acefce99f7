/*
 * Holds two inspector flags about following waypoints, on an object that must carry a _Ship.
 */
using UnityEngine;

[RequireComponent(typeof(_Ship))]
[AddComponentMenu("Waypoints/UseWaypoints")]
public class UseWaypoints : MonoBehaviour 
{
	public bool FollowWaypoints;
	public bool Loop;
}
