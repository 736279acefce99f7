/*
 * Once any listed transform comes within ActivationRange, enables every listed ship and destroys
 * this trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiActivationTrigger : MonoBehaviour
{
	public float ActivationRange;

	public List<Transform> ActivatedBy;
	public List<_Ship> ShipsToActivate;

	private Transform myTransform;

	void  Start ()
	{
		myTransform = transform;	
	}

	void  Update ()
	{
		if (ActivatedBy == null) return;

		foreach (Transform t in ActivatedBy)
		{
			float distance = Vector3.Distance(myTransform.position, t.position);
			if (distance < ActivationRange)
			{
				if (ShipsToActivate == null || ShipsToActivate.Count == 0) 
				{
					Destroy(gameObject);
					return;
				}

				foreach (_Ship ship in ShipsToActivate)
					ship.enabled = true;

				// Destroy takes effect after the frame, so the loop continues and a second
				// in-range transform re-enables the same ships.
				Destroy(gameObject);
			}
		}	
	}
}
