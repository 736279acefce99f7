/*
 * Holds the game's saved state and builds its fixed campaign. GameData carries the mission list,
 * sound setting, device type, difficulty and active mission ID. CreateMissionsAndObjectives fills
 * it with twenty missions, each with its own objectives and map icon position. GlobalClass keeps
 * one shared GameData behind a lazily created static property and moves it to and from an XML file
 * in the persistent data folder with XmlSerializer. A new game discards the shared instance,
 * rebuilds the missions on a fresh one and resets the active mission, while loading replaces the
 * instance with the deserialized file.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// The GameData constructor sets this from the Unity iPhone generation. iPhone3GS is the enum's
/// zero value, so a GameData also holds it when the generation matches none of the checks.
/// </summary>
public enum DeviceType
{
    iPhone3GS,
    iPhone4G,
    iPad
}

public enum Difficulty
{
    HARD
}

public class GameData
{
    public List<Missions> Missions;
    public bool isNewGame;
    public List<Objectives> Objectives;
    public int ActiveMissionID;
    public bool soundOn;
    public DeviceType deviceType;
    /// <summary>
    /// Every mission built in CreateMissionsAndObjectives takes this level, and HARD is the only
    /// member of Difficulty.
    /// </summary>
    public Difficulty Diff = Difficulty.HARD;

    /// <summary>
    /// Starts a GameData as a new game with sound on and an empty mission list; only
    /// CreateMissionsAndObjectives adds missions. XmlSerializer also creates objects through this
    /// public parameterless constructor, so it runs on every load before the saved field values are
    /// applied.
    /// </summary>
    public GameData()
    {
        this.Missions = new List<Missions>();
        this.isNewGame = true;
        this.soundOn = true;

        // The three checks are independent. Both iPad generations tested map to iPad, and any
        // other generation leaves deviceType at its default.
        if (iPhoneSettings.generation == iPhoneGeneration.iPhone3GS)
            this.deviceType = DeviceType.iPhone3GS;
        if (iPhoneSettings.generation == iPhoneGeneration.iPhone4)
            this.deviceType = DeviceType.iPhone4G;

        if (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen
        || iPhoneSettings.generation == iPhoneGeneration.iPad2Gen)
            this.deviceType = DeviceType.iPad;
    }

    /// <summary>
    /// Appends twenty missions numbered 1 to 20 to Missions without clearing it. GlobalClass calls
    /// it right after discarding the shared GameData, so the list starts empty.
    /// </summary>
    public void CreateMissionsAndObjectives()
    {
        // Misja 1
        this.Objectives = new List<Objectives>();
        // The Objectives field serves as a scratch list. A new list is assigned before each
        // mission, so every mission keeps its own list, and adding to the next one does not change
        // the previous mission.
        this.Objectives.Add(new Objectives("Find spanish merchant ships ", ObjectiveType.FIND, "Completed: Find the spanish convoy", ShipType.Holk));
        this.Objectives.Add(new Objectives("Spanish Pinki ship", ObjectiveType.DESTROY_SHIP, "Completed: Sink the spanish convoy", 3, ShipType.Holk));

        // Mission 1 is the only one created AVAILABLE; missions 2 to 20 start LOCKED, and none
        // start completed.
        this.Missions.Add(new Missions(1, "Mechant ships", Diff, MissionStatus.AVAILABLE, false, Objectives));

        // Missions[0] is the mission just added only because the list was empty on entry. For
        // example, with one mission already present, Missions[0] here would be that older mission,
        // and the new one would keep default positions.
        this.Missions[0].MapIconPositionX = 56;
        this.Missions[0].MapIconPositionY = 72;
        this.Missions[0].MapIconPositionZ = 0;

        // Only missions 1 and 2 set a mission area; the others keep 0 for size and centre.
        this.Missions[0].MissionAreaSize = 100;
        this.Missions[0].MissionAreaCenterX = 50;
        this.Missions[0].MissionAreaCenterY = 0;
        this.Missions[0].MissionAreaCenterZ = 50;

        // Misja 2
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Rescue of survivors ", ObjectiveType.COLLECT, "Completed: Rescue survivors", 10, "Resource"));
        this.Objectives.Add(new Objectives("Ally Holk can't be destroy", ObjectiveType.ESCORT, "Failed: Protect the allied ship", 1, ShipType.Holk));

        this.Missions.Add(new Missions(2, "Misja 2", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[1].MapIconPositionX = 35;
        this.Missions[1].MapIconPositionY = 63;
        this.Missions[1].MapIconPositionZ = 0;

        this.Missions[1].MissionAreaSize = 100;
        this.Missions[1].MissionAreaCenterX = 50;
        this.Missions[1].MissionAreaCenterY = 0;
        this.Missions[1].MissionAreaCenterZ = 50;

        // Misja 3
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Destroy pirates ", ObjectiveType.DESTROY_SHIP, "Completed: Destroy the pirate fleet", 2, ShipType.Pinki));
        this.Objectives.Add(new Objectives("Collect resources ", ObjectiveType.COLLECT, "Completed: Collect resources", 6, "Resource"));

        this.Missions.Add(new Missions(3, "Misja 3", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[2].MapIconPositionX = 10;
        this.Missions[2].MapIconPositionY = 52;
        this.Missions[2].MapIconPositionZ = 0;

        // Misja 4
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Find Frigates", ObjectiveType.FIND, "Completed: Find the spanish frigates", ShipType.Fregata));
        this.Objectives.Add(new Objectives("Sink enemy ships", ObjectiveType.DESTROY_SHIP, "Completed: Sink the spanish ships", 3, ShipType.Pinki));

        this.Missions.Add(new Missions(4, "Misja 4", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[3].MapIconPositionX = 10;
        this.Missions[3].MapIconPositionY = 35;
        this.Missions[3].MapIconPositionZ = 0;

        // Misja 5
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Ally holk's cant be destroyed", ObjectiveType.ESCORT, "Warning: Escorted ship destroyed", "Completed: Allied ship docked in port", 2, ShipType.Holk));

        this.Missions.Add(new Missions(5, "Misja 5", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[4].MapIconPositionX = 38;
        this.Missions[4].MapIconPositionY = 27;
        this.Missions[4].MapIconPositionZ = 0;

        // Misja 6
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Destroy Spain ships ", ObjectiveType.DESTROY_SHIP, "Completed: Destroy the spanish fleet", 3, ShipType.Pinki));
        this.Objectives.Add(new Objectives("Collect resources ", ObjectiveType.COLLECT, "Completed: Collect resources", 9, "Resource"));

        this.Missions.Add(new Missions(6, "Misja 6", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[5].MapIconPositionX = -7;
        this.Missions[5].MapIconPositionY = 30;
        this.Missions[5].MapIconPositionZ = 0;

        // Misja 7
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Destroy Spain ships ", ObjectiveType.DESTROY_SHIP, "Completed: Sink Sierra Castello", 1, ShipType.Fregata));

        this.Missions.Add(new Missions(7, "Misja 7", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[6].MapIconPositionX = -24;
        this.Missions[6].MapIconPositionY = 16;
        this.Missions[6].MapIconPositionZ = 0;

        // Misja 8
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Sink enemy ships", ObjectiveType.DESTROY_SHIP, "Completed: Sink the pirate ships", 3, ShipType.Any));

        this.Missions.Add(new Missions(8, "Misja 8", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[7].MapIconPositionX = 81;
        this.Missions[7].MapIconPositionY = 3;
        this.Missions[7].MapIconPositionZ = 0;

        // Misja 9
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Sink enemy ships", ObjectiveType.DESTROY_SHIP, "Completed: Sink Santa Cruz", 1, ShipType.Fregata));

        this.Missions.Add(new Missions(9, "Misja 9", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[8].MapIconPositionX = 60;
        this.Missions[8].MapIconPositionY = 25;
        this.Missions[8].MapIconPositionZ = 0;

        // Misja 10
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Sink enemy ships", ObjectiveType.DESTROY_SHIP, "Completed:  Destroy spanish ships", 4, ShipType.Any));

        this.Missions.Add(new Missions(10, "Misja 10", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[9].MapIconPositionX = 51;
        this.Missions[9].MapIconPositionY = 42;
        this.Missions[9].MapIconPositionZ = 0;

        // Misja 11
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Escorting", ObjectiveType.ESCORT, "Warning: Escorted ship destroyed", "Completed: Escort the gunpowder convoy", 3, ShipType.Holk));

        this.Missions.Add(new Missions(11, "Misja 11", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[10].MapIconPositionX = 24;
        this.Missions[10].MapIconPositionY = 20;
        this.Missions[10].MapIconPositionZ = 0;

        // Misja 12
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Rescue of survivors ", ObjectiveType.COLLECT, "Completed: Rescue survivors", 20, "Resource"));
        this.Objectives.Add(new Objectives("Ally Holk can't be destroy", ObjectiveType.ESCORT, "Failed: Protect escorted ship", 1, ShipType.Holk));
        this.Objectives.Add(new Objectives("Destroy ship", ObjectiveType.DESTROY_SHIP, "Completed: Destroy spanish ships", 5, ShipType.Any));

        this.Missions.Add(new Missions(12, "Misja 12", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[11].MapIconPositionX = -5;
        this.Missions[11].MapIconPositionY = 9;
        this.Missions[11].MapIconPositionZ = 0;

        // Misja 13
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Sink enemy ships", ObjectiveType.DESTROY_SHIP, "Completed: Destroy pirate ships", 5, ShipType.Any));

        this.Missions.Add(new Missions(13, "Misja 13", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[12].MapIconPositionX = 72;
        this.Missions[12].MapIconPositionY = 40;
        this.Missions[12].MapIconPositionZ = 0;

        // Misja 14
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Sink enemy ships", ObjectiveType.DESTROY_SHIP, "Completed: Destroy Blackbeard's galleon", 1, ShipType.Galeon));

        this.Missions.Add(new Missions(14, "Misja 14", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[13].MapIconPositionX = 15;
        this.Missions[13].MapIconPositionY = 73;
        this.Missions[13].MapIconPositionZ = 0;

        // Misja 15
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Sink enemy ships", ObjectiveType.ESCORT, "Failed: Escorted ship destroyed", "Completed: Protect the governor", 1, ShipType.Galeon));

        this.Missions.Add(new Missions(15, "Misja 15", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[14].MapIconPositionX = 26;
        this.Missions[14].MapIconPositionY = 41;
        this.Missions[14].MapIconPositionZ = 0;

        // Misja 16
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Sink enemy ships", ObjectiveType.DESTROY_SHIP, "Completed:  Destroy enemy ships", 2, ShipType.Galeon));

        this.Missions.Add(new Missions(16, "Misja 16", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[15].MapIconPositionX = 36;
        this.Missions[15].MapIconPositionY = 3.5f;
        this.Missions[15].MapIconPositionZ = 0;

        // Misja 17
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Sink enemy ships", ObjectiveType.DESTROY_SHIP, "Completed: Destroy enemy ships", 3, ShipType.Any));

        this.Missions.Add(new Missions(17, "Misja 17", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[16].MapIconPositionX = 102;
        this.Missions[16].MapIconPositionY = 7;
        this.Missions[16].MapIconPositionZ = 0;

        // Misja 18
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Collect", ObjectiveType.DESTROY_SHIP, "Completed: Destroy enemy ships", 5, ShipType.Any));
        this.Objectives.Add(new Objectives("Collect", ObjectiveType.COLLECT, "Completed: Recover supply crates", 12, "Resource"));

        this.Missions.Add(new Missions(18, "Misja 18", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[17].MapIconPositionX = 102;
        this.Missions[17].MapIconPositionY = 46;
        this.Missions[17].MapIconPositionZ = 0;

        // Misja 19
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Collect", ObjectiveType.DESTROY_SHIP, "Completed: Destroy enemy ships", 7, ShipType.Any));

        this.Missions.Add(new Missions(19, "Misja 19", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[18].MapIconPositionX = -0.3f;
        this.Missions[18].MapIconPositionY = -3.9f;
        this.Missions[18].MapIconPositionZ = 0;

        // Misja 20
        this.Objectives = new List<Objectives>();
        this.Objectives.Add(new Objectives("Collect", ObjectiveType.DESTROY_SHIP, "Completed: Destroy enemy ships", 6, ShipType.Any));

        this.Missions.Add(new Missions(20, "Misja 20", Diff, MissionStatus.LOCKED, false, Objectives));

        this.Missions[19].MapIconPositionX = 13;
        this.Missions[19].MapIconPositionY = -3.9f;
        this.Missions[19].MapIconPositionZ = 0;

        // Clears the scratch list, so GameData.Objectives holds nothing once all missions own
        // their lists.
        this.Objectives = null;
    }

    /// <summary>
    /// Counts the missions whose CurrentStatus equals the given status in one linear pass. On a
    /// freshly built campaign, AVAILABLE gives 1 and LOCKED gives 19.
    /// </summary>
    public int CountMissionStatus(MissionStatus _status)
    {
        int count = 0;

        foreach (Missions m in this.Missions)
            if (m.CurrentStatus == _status)
                count++;

        return count;
    }
}

/// <summary>
/// Static holder for the shared GameData instance, the save path, the pause flag and the Android
/// resolution flags.
/// </summary>
public static class GlobalClass
{
    /// <summary>
    /// Backing field for GameDataAccess. Null means no instance exists yet, and the next read
    /// creates one.
    /// </summary>
    private static GameData gameData;

    /// <summary>
    /// Reading never returns null, because a missing instance is created on demand. Assigning null
    /// is how callers discard the current state: the following read builds a brand-new GameData
    /// with no missions.
    /// </summary>
    public static GameData GameDataAccess
    {
        get
        {
            if (gameData != null)
            {                
                return gameData;
            }
            else
            {
                gameData = new GameData();
                return gameData;
            }
        }
        set
        {
            gameData = value;
        }
    }

    /// <summary>
    /// Null until GetFilepath runs; every method here that touches the file calls GetFilepath
    /// first.
    /// </summary>
    private static string gameSaveFileName = null;

    public static bool isPause = false;
    public static bool androidHD = false;
    public static bool androidSD = false;

    /// <summary>
    /// On Android, sets exactly one of androidHD and androidSD from the screen width. On other
    /// platforms both flags keep their previous values, which are false by default.
    /// </summary>
    public static void androidResolution()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // A width of 800 or more counts as HD: 800 sets androidHD to true, and 799 sets
            // androidSD to true.
            if (Screen.width >= 800)
            {
                GlobalClass.androidHD = true;
                GlobalClass.androidSD = false;
            }
            else
            {
                GlobalClass.androidHD = false;
                GlobalClass.androidSD = true;
            }
        }
    }

    /// <summary>
    /// Builds the save path under Application.persistentDataPath. The file name is fixed, so there
    /// is a single save slot.
    /// </summary>
    public static void GetFilepath()
    {
        gameSaveFileName = Application.persistentDataPath + "/RSGameData.xml";
    }

    /// <summary>
    /// Resets to a new campaign in memory only. Unlike StartGame, it writes nothing to disk and
    /// does not carry the sound setting over, so soundOn returns to true.
    /// </summary>
    public static void StartGameRM()
    {
        GetFilepath();
        // Discarding the instance makes the next read create an empty GameData.
        // CreateMissionsAndObjectives needs that empty list so its index-based setup addresses the
        // new missions.
        GameDataAccess = null;
        GameDataAccess.CreateMissionsAndObjectives();
        GameDataAccess.isNewGame = true;
        GameDataAccess.ActiveMissionID = 0;
        androidResolution();
    }

    /// <summary>
    /// Reports whether the save file exists at the path GetFilepath sets.
    /// </summary>
    public static bool CheckFileExist()
    {
        GetFilepath();
        if (File.Exists(gameSaveFileName))
        {
            return true;
        }
        else
            return false;      
    }
    /// <summary>
    /// Starts a new campaign like StartGameRM, but keeps the player's sound setting across the
    /// reset and immediately writes the new state to the save file, replacing any earlier save.
    /// </summary>
    public static void StartGame()
    {
        // Read before the reset, because assigning null below drops the old instance and its
        // soundOn. If no instance existed yet, this read creates one and yields true.
        bool tempSound = GameDataAccess.soundOn;

        GetFilepath();
        GameDataAccess = null;
        GameDataAccess.CreateMissionsAndObjectives();
        GameDataAccess.isNewGame = true;
        GameDataAccess.ActiveMissionID = 0;
        androidResolution();

        GameDataAccess.soundOn = tempSound;
        SaveGame();

    }

    /// <summary>
    /// Replaces the shared GameData with the contents of the save file. When the file does not
    /// exist nothing changes, and the current or lazily created instance stays in use.
    /// </summary>
    public static void LoadGame()
    {
        androidResolution();
        GetFilepath();
        if (File.Exists(gameSaveFileName))
        {
            XmlSerializer ser = new XmlSerializer(typeof(GameData));
            TextReader readFile = new StreamReader(gameSaveFileName);
            // Dropped before deserializing. If Deserialize throws, the shared state is left empty,
            // and the next read yields a default GameData without missions.
            GameDataAccess = null;
            try
            {
                GameDataAccess = (GameData)ser.Deserialize(readFile);
            }
            finally
            {
                // Closing in finally releases the file whether or not deserialization succeeded.
                readFile.Close();
            }
        }
    }

    /// <summary>
    /// Serializes whatever GameDataAccess returns into the save file, creating a default instance
    /// first if none exists.
    /// </summary>
    public static void SaveGame()
    {
        GetFilepath();


        XmlSerializer ser = new XmlSerializer(typeof(GameData));
        // A StreamWriter opened with only a path overwrites an existing file, so each save
        // replaces the previous one completely.
        TextWriter writeFile = new StreamWriter(gameSaveFileName);
        try
        {
            ser.Serialize(writeFile, GameDataAccess);
        }
        finally
        {
            writeFile.Close();
        }
    }
}
