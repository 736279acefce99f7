/*
 * Represents one mission objective of type find, destroy, collect or escort, with progress
 * counters for ships destroyed and items collected. Overloaded constructors fill only the fields
 * their kind uses. The destroyed-objects property completes the objective once the count reaches
 * its target.
 */
using System;
using System.Timers;
using System.Xml.Serialization;

public enum ObjectiveType
{
    FIND,
    DESTROY_SHIP,
    COLLECT,
    ESCORT
}

public class Objectives
{
    public string Description;
    public ObjectiveType Type;
    public bool isCompleted;

    public int ObjectsToDestroy;
    public int DestroyedObjects;

    public float survivalTime;

    public ShipType shipType;

    public string InfoCompleted;

    public int ItemsToCollect;
    public int ItemsCollected;
    public string ItemToCollectName;

    public int EscortFinish;
    public string infoDestroyAlly;

    public Objectives()
    {

    }

    public Objectives(string _description, ObjectiveType _type, string _infoCompleted)
    {
        this.Description = _description;
        this.Type = _type;
        this.InfoCompleted = _infoCompleted;
        EscortFinish = 0;

        this.isCompleted = false;
    }

    /// <summary>
    /// The campaign setup uses this for FIND objectives, so the count fields stay 0.
    /// </summary>
    public Objectives(string _description, ObjectiveType _type, string _infoCompleted, ShipType _shipType) : this(_description, _type, _infoCompleted)
    {
        shipType = _shipType;
    }

    public Objectives(string _description, ObjectiveType _type, string _infoCompleted, int _objectsToDestroy, ShipType _shipType)
        : this(_description, _type, _infoCompleted)
    {
        this.DestroyedObjects = 0;
        this.ObjectsToDestroy = _objectsToDestroy;
        shipType = _shipType;
    }

    /// <summary>
    /// Adds infoDestroyAlly, which the campaign fills with the text shown when an escorted ship is
    /// lost, ahead of the completion text. The campaign setup builds escort objectives with this
    /// constructor.
    /// </summary>
    public Objectives(string _description, ObjectiveType _type, string _infoDestroyAlly, string _infoCompleted, int _objectsToDestroy, ShipType _shipType)
        : this(_description, _type, _infoCompleted)
    {
        this.DestroyedObjects = 0;
        this.ObjectsToDestroy = _objectsToDestroy;
        shipType = _shipType;
        infoDestroyAlly = _infoDestroyAlly;
    }

    /// <summary>
    /// Chains to the parameterless constructor rather than the three-argument one, so it sets the
    /// shared fields itself. shipType and the destroy counters keep their defaults.
    /// </summary>
    public Objectives(string _description, ObjectiveType _type, string _infoCompleted, int amountToCollect, string itemName) : this()
    {
        Description = _description;
        Type = _type;
        this.InfoCompleted = _infoCompleted;
        ItemsToCollect = amountToCollect;
        ItemsCollected = 0;
        ItemToCollectName = itemName;
    }

    public void CompleteObjective()
    {
        isCompleted = true;
    }

    public int TotalObjectsToDestroy
    {
        get { return this.ObjectsToDestroy; }
    }

    public int CurrentlyDestroyedObjects
    {
        get { return this.DestroyedObjects; }
        set
        {
            this.DestroyedObjects = value;

            // Completion needs at least one destroyed object and a count that reaches the target.
            // With a target of 3, setting 2 leaves the objective open and setting 3 completes it.
            // Lowering the count later does not clear isCompleted.
            if (DestroyedObjects > 0 && DestroyedObjects >= TotalObjectsToDestroy)
                this.CompleteObjective();
        }
    }
}
