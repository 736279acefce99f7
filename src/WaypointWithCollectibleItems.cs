/*
 * Turns each tick of the sibling Waypoint's timer into an OnItemCollected event that carries
 * TickItemName and this transform. On start it also registers itself with SceneManager.
 */
using UnityEngine;

[RequireComponent(typeof(Waypoint))]
public class WaypointWithCollectibleItems : MonoBehaviour 
{
	public string TickItemName;

	// Use this for initialization
	void Start () 
	{
		gameObject.GetComponent<Waypoint>().OnOneTenthOfTimerPassed += HandleOnTick;
		
		SceneManager.RegisterWaypointProgress(this);
	}
	
	public event ItemCollected OnItemCollected;

	
	void HandleOnTick()
	{
		if(OnItemCollected != null) OnItemCollected(TickItemName, transform);
	}
}
