/*
 * Spawns up to two waves of ships at fixed positions, driven by the tick event of the Waypoint on
 * the same object. Each tick raises count, and a wave fires when count equals its threshold.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Waypoint))]
public class WaypointWaveSpawner : MonoBehaviour 
{
	public List<Transform> FirstSpawnObject;
	public List<Transform> SecondSpawnObject;
	
	public List<Vector3> FirstSpawnPositions;
	public List<Vector3> SecondSpawnPositions;
	/// <summary>
	/// Never reset, so each wave fires at most once. With the defaults, the first wave comes on
	/// tick 1 and the second on tick 5.
	/// </summary>
	int count = 0; 
	
	public int FirstWaveAtItem = 1;
	public int SecondWaveAtItem = 5;
	
	// Use this for initialization
	void Start () 
	{
		gameObject.GetComponent<Waypoint>().OnOneTenthOfTimerPassed += HandleOnTick;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void HandleOnTick()
	{
		count++;
		
		// If both thresholds are equal, only the first wave spawns, because of the else.
		if(count == FirstWaveAtItem)
		{
			Spawn(1);
		}
		else if(count == SecondWaveAtItem)
		{
			Spawn(2);
		}
		
	}
	
	void Spawn(int wave)
	{
		if(wave == 1)
		for(int i = 0; i < FirstSpawnObject.Count; i++)
		{
			// Prefab i spawns at position i, so each positions list needs at least as many entries
			// as its prefab list.
			Transform firstWaveShip = Instantiate(FirstSpawnObject[i], FirstSpawnPositions[i],Quaternion.identity) as Transform;
			// With mission ID 11, each spawned ship gets both ammo counts set to 2 and is flagged
			// isMissionObjectvie.
			if (GlobalClass.GameDataAccess.ActiveMissionID == 11)
			{
				firstWaveShip.GetComponent<_Ship>().IncedinaryAmmo = 2;
				firstWaveShip.GetComponent<_Ship>().SailBreakerAmmo = 2;
				firstWaveShip.GetComponent<_Ship>().isMissionObjectvie = true;
				
			}
			
		}
		else
		if(wave == 2)
		for(int i = 0; i < SecondSpawnObject.Count; i++)
		{
			Transform secondWaveShip = Instantiate(SecondSpawnObject[i], SecondSpawnPositions[i],Quaternion.identity) as Transform;
			{
				if (GlobalClass.GameDataAccess.ActiveMissionID == 11)
				{
					secondWaveShip.GetComponent<_Ship>().IncedinaryAmmo = 2;
					secondWaveShip.GetComponent<_Ship>().SailBreakerAmmo = 2;
					secondWaveShip.GetComponent<_Ship>().isMissionObjectvie = true;
				}
			}
		}
	}
}
