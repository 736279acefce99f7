/*
 * Holds a list of objects and switches them on once a ship of the chosen faction comes near. Start
 * polls CheckActivationConditions once per second after a one-second delay. The first match
 * records the ship, stops the polling and schedules Activate one second later. Activate turns each
 * listed object on and clears isActive, so it runs only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour
{
    // definition
    public List<Transform> ObjectsToSpawn;
    public ShipFaction activatedBy = ShipFaction.ALLY;
    public float ActivationRange;
    public bool StartsTutorial;


    // internal
    private _Ship SpawnedBy;
    private bool isActive;
    private Transform myTransform;

    private void Start()
    {
        myTransform = transform;
        InvokeRepeating("CheckActivationConditions", 1, 1);
    }

    private void Update()
    {

    }

    public void CheckActivationConditions()
    {
        if (ObjectsToSpawn == null)
        {
            // Spawner nie ma nic do spawnienia, trzeba go zniszczyc.
            Destroy(gameObject);
        }
        else if (ObjectsToSpawn.Count == 0)
        {
            // Spawner nie ma nic do spawnienia, trzeba go zniszczyc.
            Destroy(gameObject);
        }

        foreach (var item in SceneManager.ShipsOnScene)
        {
            if (item.Faction != activatedBy)
                continue;

            float distance = Vector3.Distance(item.myTransform.position, myTransform.position);
            // The distance must be strictly below ActivationRange: with a range of 30, a ship at
            // 25 triggers and one at exactly 30 does not.
            if (distance < ActivationRange)
            {
                SpawnedBy = item;
                Invoke("Activate", 1.0f);
                isActive = true;
                CancelInvoke("CheckActivationConditions");
                return;
            }
        }
    }

    public void Activate()
    {
        if (isActive)
        {
            foreach (var item in ObjectsToSpawn)
            {
                item.gameObject.SetActiveRecursively(true);
            }
            isActive = false;
        }
    }
}
