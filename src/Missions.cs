/*
 * Describes one campaign mission as a plain serializable record: its number, name, difficulty,
 * status, objective list, and map and area coordinates. Helper methods mark the mission complete
 * and count its objectives.
 */
using System.Collections.Generic;
using System.Timers;
using System.Xml.Serialization;

public enum MissionStatus
{
    LOCKED,
    AVAILABLE,
    COMPLETED
}

public class Missions
{   
    public int MissionNumber;
    public string Name;

    public float DescriptionPositionX;
    public float DescriptionPositionY;
    public float DescriptionPositionZ;

    public bool IsCompleted;

    public Difficulty DifficultyLevel;

    public MissionStatus CurrentStatus;

    public List<Objectives> Objectives;

    public float MapIconPositionX;
    public float MapIconPositionY;
    public float MapIconPositionZ;

    public float MissionAreaCenterX;
    public float MissionAreaCenterY;
    public float MissionAreaCenterZ;

    public float MissionAreaSize;

    public Missions() { }

    /// <summary>
    /// Only the fields set here are filled in. The position and area fields keep their defaults
    /// unless the caller sets them.
    /// </summary>
    public Missions(int number, string name, Difficulty diff, MissionStatus mStatus, bool _isCompleted, List<Objectives> objectives)
    {
        MissionNumber = number;
        Name = name;
        DifficultyLevel = diff;
        IsCompleted = _isCompleted;
        CurrentStatus = mStatus;
        Objectives = objectives;

    }

    /// <summary>
    /// Sets IsCompleted and CurrentStatus together so the flag and the status agree; nothing here
    /// unlocks another mission.
    /// </summary>
    public void CompleteMission()
    {
        IsCompleted = true;
        CurrentStatus = MissionStatus.COMPLETED;
    }

    public List<Objectives> GetObjectives()
    {
        return this.Objectives;
    }

    /// <summary>
    /// Counts the objectives whose isCompleted is set; like ObjectivesCount, it needs a non-null
    /// Objectives list. For a mission with two objectives and one done, this returns 1 and
    /// ObjectivesCount returns 2.
    /// </summary>
    public int ObjectivesComplete()
    {
        int countCompleted = 0;

        foreach (Objectives o in this.Objectives)
            if (o.isCompleted == true)
                countCompleted++;

        return countCompleted;
    }

    public int ObjectivesCount()
    {
        return this.Objectives.Count;
    }


}
