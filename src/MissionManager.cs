/*
 * Tracks the active mission's objectives and turns scene events into objective progress. Awake
 * subscribes to SceneManager's static ship, detection and item events. Start loads the active
 * mission's objectives from GlobalClass.GameDataAccess and registers this manager with
 * SceneManager. Each handler updates matching Objectives, raises OnObjectiveCompleted on progress
 * as well as on completion, and calls isMissionCompleted, which raises OnMissionCompleted when
 * every objective reports complete. Ally losses on escort objectives raise
 * OnObjectiveAllyDestroyed instead.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void isMissionCompleted();
public delegate void ObjectiveCompleted(Objectives objective);
public delegate void ObjectiveAllyDestroy(Objectives objective);
public class MissionManager : MonoBehaviour {
    /// <summary>
    /// Raised on progress steps, not only on completion, so listeners must read the objective's
    /// state themselves.
    /// </summary>
    public event ObjectiveCompleted OnObjectiveCompleted;
    public event ObjectiveAllyDestroy OnObjectiveAllyDestroyed;
    public event isMissionCompleted OnMissionCompleted;

    public List<Transform> enemyObjectiveShips;
    public List<Transform> allyObjectiveShips;
    public List<Transform> itemsObjectiveShips;

    /// <summary>
    /// Index into GameDataAccess.Missions, read once in Start.
    /// </summary>
    int activeMissionID;
    List<Objectives> objectives;

    // Use this for initialization
    void Awake() {
        // Created here so that any handler fired before Start iterates an empty list rather than a
        // null one.
        objectives = new List<Objectives>();

        // Subscribes to static events; OnDestroy unsubscribes, so no handler outlives this object.
        SceneManager.OnShipRemoveFromScene += HandleSceneManagerOnShipRemoveFromScene;
        SceneManager.OnDetectShip += HandleSceneManagerOnDetectShip;
        SceneManager.OnItemCollectedByPlayer += HandleSceneManagerOnItemCollectedByPlayer;
        SceneManager.OnShipRegisteredOnScene += HandleSceneManagerOnShipRegisteredOnScene;
    }
    void Start() {

        activeMissionID = GlobalClass.GameDataAccess.ActiveMissionID;
        objectives = GlobalClass.GameDataAccess.Missions[activeMissionID].GetObjectives();

        // Start runs after every Awake, so the static subscriptions above are already in place
        // when the mission is handed to SceneManager.
        SceneManager.SetMission(this, GlobalClass.GameDataAccess.Missions[activeMissionID]);
    }
    void OnDestroy() {
        SceneManager.OnShipRemoveFromScene -= HandleSceneManagerOnShipRemoveFromScene;
        SceneManager.OnDetectShip -= HandleSceneManagerOnDetectShip;
        SceneManager.OnItemCollectedByPlayer -= HandleSceneManagerOnItemCollectedByPlayer;
        SceneManager.OnShipRegisteredOnScene -= HandleSceneManagerOnShipRegisteredOnScene;
    }
    // Update is called once per frame
    void Update() {
    }
    /// <summary>
    /// Each ship registered on the scene gets this manager's waypoint handler, so escort arrivals
    /// reach HandleSOnWaypiontReached.
    /// </summary>
    void HandleSceneManagerOnShipRegisteredOnScene(_Ship s) {
        s.OnWaypiontReached += HandleSOnWaypiontReached;
    }
    /// <summary>
    /// Obsługa wydarzenia wykrycia waypoint'a przez statek
    /// </summary>
    /// <param name="ship">statek</param>
    /// <param name="waypoint">waypoint</param>
    void HandleSOnWaypiontReached(_Ship ship, Waypoint waypoint) {
        // Only escort objectives that are not yet completed are advanced.
        if (ship.isMissionObjectvie && waypoint.isMissionWaypoint) {
            foreach (Objectives o in objectives) {
                if (o.Type == ObjectiveType.ESCORT && !o.isCompleted) {
                    // Each arrival counts once toward every open escort objective; with
                    // TotalObjectsToDestroy 3, the third arrival completes it. The progress event
                    // and the mission check run on every arrival, whether or not it completes the
                    // objective.
                    o.EscortFinish++;
                    if (o.EscortFinish >= o.TotalObjectsToDestroy) {
                        o.CompleteObjective();
                    }
                    if (OnObjectiveCompleted != null) {
                        OnObjectiveCompleted(o);
                    }
                    isMissionCompleted();
                }
            }
        }
    }

    /// <summary>
    /// Obsluga wykrycia statku przez gracza
    /// </summary>
    /// <param name="s">wykryty statek</param>
    void HandleSceneManagerOnDetectShip(_Ship s) {
        // A FIND objective completes on the first detection of a mission-objective ship of its
        // shipType; objectives already completed are skipped.
        if (s.isMissionObjectvie) {
            foreach (Objectives o in objectives) {
                if (o.Type == ObjectiveType.FIND && o.shipType == s.Type && !o.isCompleted) {
                    Debug.LogWarning(o.isCompleted);
                    if (!o.isCompleted) {
                        o.CompleteObjective();
                        if (OnObjectiveCompleted != null) {
                            OnObjectiveCompleted(o);
                        }
                        isMissionCompleted();
                    }
                }
            }
        }
    }
    /// <summary>
    /// An empty objective list counts as complete. Nothing records that the event has already
    /// fired, so each later call made while every objective is complete raises it again.
    /// </summary>
    void isMissionCompleted() {
        bool mission_completed = true;
        foreach (Objectives o in objectives) {
            if (!o.isCompleted) {
                mission_completed = false;
                break;
            }
        }
        if (mission_completed && OnMissionCompleted != null) {
            OnMissionCompleted();
        }
    }
    /// <summary>
    /// Obsługa wykrycia zakończenia celu misji typu kolekcja
    /// </summary>
    /// <param name="itemName"></param>
    /// <param name="CollectedBy"></param>
    void HandleSceneManagerOnItemCollectedByPlayer(string itemName, Transform CollectedBy) {
        // Each item whose name matches a COLLECT objective adds one and raises the progress event.
        // Reaching ItemsToCollect, for example the fifth of 5, completes that objective and also
        // every ESCORT objective before the mission check runs.
        foreach (Objectives o in objectives) {
            if (o.Type == ObjectiveType.COLLECT && o.ItemToCollectName == itemName) {
                o.ItemsCollected++;
                if (OnObjectiveCompleted != null) {
                    OnObjectiveCompleted(o);
                }
                if (o.ItemsCollected >= o.ItemsToCollect) {
                    o.CompleteObjective();
                    foreach (Objectives o2 in objectives) {
                        if (o2.Type == ObjectiveType.ESCORT) {
                            o2.CompleteObjective();
                        }
                    }
                    isMissionCompleted();
                }

            }
        }
    }
    /// <summary>
    /// Obsługa wykrycia zniszczenia statku
    /// </summary>
    /// <param name="s"></param>
    void HandleSceneManagerOnShipRemoveFromScene(_Ship s) {
        // Only ships flagged isMissionObjectvie count, and an objective with ShipType.Any matches
        // every ship type.
        if (s.isMissionObjectvie) {
            foreach (Objectives o in objectives) {
                Debug.Log(o.Type);
                // Enemy losses count toward a destroy objective, while ally losses count toward an
                // escort objective's failure limit and raise OnObjectiveAllyDestroyed.
                if (o.Type == ObjectiveType.DESTROY_SHIP || o.Type == ObjectiveType.ESCORT) {
                    Debug.Log(o.shipType + " " + s.Type);

                    if (o.shipType == s.Type || o.shipType == ShipType.Any) {
                        if (s.Faction == ShipFaction.ENEMY && o.Type == ObjectiveType.DESTROY_SHIP) {
                            Debug.Log("Cel misji: " + s.Type.ToString() + o.TotalObjectsToDestroy.ToString());

                            // Kills count only when the objective has a positive target. This
                            // method never calls CompleteObjective itself; it reads isCompleted
                            // after the increment and runs the mission check only then.
                            if (o.TotalObjectsToDestroy > 0)
                            {
                                o.CurrentlyDestroyedObjects++;
                                Debug.Log("Obiekt zniszczony Do znisczenia: " + (o.TotalObjectsToDestroy - o.CurrentlyDestroyedObjects));
                                if (OnObjectiveCompleted != null) {
                                    OnObjectiveCompleted(o);
                                }
                                if (o.isCompleted) {
                                    isMissionCompleted();
                                        Debug.Log("Do znisczenia: " + o.TotalObjectsToDestroy + " Zakończonych: " + GlobalClass.GameDataAccess.Missions[activeMissionID].ObjectivesComplete() + " Razem: " + GlobalClass.GameDataAccess.Missions[activeMissionID].ObjectivesCount());
                                    }
                            }
                        }
                        else if (s.Faction == ShipFaction.ALLY && o.Type == ObjectiveType.ESCORT) {

                            // Ally losses stop counting at TotalObjectsToDestroy: with a limit of
                            // 2, the first two losses raise OnObjectiveAllyDestroyed and any later
                            // ones are ignored.
                            if (o.CurrentlyDestroyedObjects < o.TotalObjectsToDestroy) {
                                o.CurrentlyDestroyedObjects++;
                                Debug.LogWarning("Zniszczono Ally: " + o.CurrentlyDestroyedObjects + " / " + o.TotalObjectsToDestroy);
                                if (OnObjectiveAllyDestroyed != null) {
                                    OnObjectiveAllyDestroyed(o);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
