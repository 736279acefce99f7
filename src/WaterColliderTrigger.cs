/*
 * Spawns the splash prefab 0.3 units above a Cannonball-tagged object that touches this one. Solid
 * collisions and trigger entries are handled the same way, and nothing spawns when no prefab is
 * assigned.
 */
using UnityEngine;

public class WaterColliderTrigger : MonoBehaviour 
{
	public Transform waterSplashPrefab = null;


	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnCollisionEnter(Collision c)
	{
		if(c.collider.tag == "Cannonball")
		{
			if(waterSplashPrefab != null)
			{
				Vector3 impactPoint = c.transform.position;
				impactPoint.y += 0.3f;
				Instantiate(waterSplashPrefab, impactPoint, Quaternion.identity);
			}
		}
	}
	
	void OnTriggerEnter(Collider c)
	{
		if(c.tag == "Cannonball")
		{
			if(waterSplashPrefab != null)
			{
				Vector3 impactPoint = c.transform.position;
				impactPoint.y += 0.3f;
				Instantiate(waterSplashPrefab, impactPoint, Quaternion.identity);
			}
		}
	}
}
