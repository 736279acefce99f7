/*
 * Holds a ship's AI state. Start caches this object's _Ship and creates an AIRadar, SetNewTarget
 * files another ship as escort or attack target by faction, and CheckPath raycasts 6 units ahead.
 */
using UnityEngine;


public class _AI : MonoBehaviour {

	private _Ship puppet;
	private AIRadar radar;
	private _Ship escortTarget;
	private _Ship attackTarget;
	
	public AIRadar Radar 
	{
		get {return radar;}
	}
	
	public _Ship Puppet
	{
		get{return puppet;}
	}
	
	void Start () 
	{
		puppet = gameObject.GetComponent<_Ship>();
		radar = new AIRadar();
		
	}
	
	void Update () 
	{
	}
	
	private void CheckCannons()
	{
	}
	
	private bool CheckPath()
	{
		return RaycastUtility.Raycast(Puppet.myTransform.position, Puppet.myTransform.forward, 6);
	}
	
	public void SetNewTarget(_Ship target)
	{
		// A ship never targets itself. Each call replaces only one of the two targets.
		if(target == puppet) return;
	
		if(IsFriendly(puppet.Faction, target.Faction))
		{
			escortTarget = target;
		}
		else
		{
			attackTarget = target;
		}
	}
	
	
	/// <summary>
	/// Same faction is friendly. ENEMY is hostile to every other faction, ALLY and PLAYER are
	/// hostile only to ENEMY, and any other faction is friendly to all.
	/// </summary>
	private bool IsFriendly(ShipFaction myFaction, ShipFaction targetFaction)
	{
		if(myFaction == targetFaction)
		{
			return true;
		}

		if(myFaction == ShipFaction.ENEMY && targetFaction != ShipFaction.ENEMY)
		{
			return false;
		}
		else if(myFaction == ShipFaction.ALLY ||
		   myFaction == ShipFaction.PLAYER)
		{
			// ALLY and PLAYER treat only ENEMY ships as hostile, so ALLY and PLAYER count as friendly
			// to each other.
			if(targetFaction == ShipFaction.ENEMY)
			{
				return false;
			}
		}
		else
		{
			return true;
		}
			
		return true;
	}
}
