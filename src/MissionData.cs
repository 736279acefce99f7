/*
 * Holds the data for one mission-map icon. MissionMap sets missionID right after instantiating the
 * icon, which is before Start runs. Start then fills in the title and description for that ID, and
 * MissionMap reads these strings when the icon is touched. MissionMap also picks which of the two
 * textures the icon shows, one for the available state and one for the completed state.
 */
using UnityEngine;

/// <summary>
/// Handler type that receives the data of the mission icon that was clicked.
/// </summary>
public delegate void IconClick(MissionData mission);

public class MissionData : MonoBehaviour 
{
    public event IconClick OnMissionIconClick;
	
	public int missionID;

	public Texture2D Avaiable;
	public Texture2D Completed;

	public string MissionTitle;
	public string MissionDescription;

	/// <summary>
	/// MissionMap sets this to AVAILABLE or COMPLETED. Start does not read it.
	/// </summary>
	public MissionStatus missionStatus;
	
	// Use this for initialization
	void Start () 
	{
		// missionID is zero-based, so case n shows Mission n+1. An ID outside 0 to 19 leaves the
		// title and description with their inspector values.
		switch(missionID)
		{
		case 0:
			MissionTitle = "Mission 1";
			MissionDescription = "Locate and sink three Spanish hulks";
			break;
		case 1:
			MissionTitle = "Mission 2";
			MissionDescription = "Rescue 10 survivors and protect the allied vessel";
			break;
		case 2:
			MissionTitle = "Mission 3";
			MissionDescription = "Sink 2 pinnaces of the Red Brotherhood. Reclaim stolen goods";
			break;
		case 3:
			MissionTitle = "Mission 4";
			MissionDescription = "Find the anchored Spanish frigates. Destroy their escort";
			break;
		case 4:
			MissionTitle = "Mission 5";
			MissionDescription = "Escort the convoy. 2 out of 3 ships must survive";
			break;
		case 5:
			MissionTitle = "Mission 6";
			MissionDescription = "Collect 9 barrels of gunpowder from the spanish ships";
			break;
		case 6:
			MissionTitle = "Mission 7";
			MissionDescription = "Sink the spanish frigate Sierra Castello";
			break;
		case 7:
			MissionTitle = "Mission 8";
			MissionDescription = "Sink three Red Brotherhood ships";
			break;
		case 8:
			MissionTitle = "Mission 9";
			MissionDescription = "Destroy the Spanish fregate Santa Cruz";
			break;
		case 9:
			MissionTitle = "Mission 10";
			MissionDescription = "Sink four Spanish ships";
			break;
		case 10:
			MissionTitle = "Mission 11";
			MissionDescription = "Escort the gunpowder shipment. At least 3 ouf of 5 ships must survive";
			break;
		case 11:
			MissionTitle = "Mission 12";
			MissionDescription = "Rescue 25 sailors form the wreckage";
			break;
		case 12:
			MissionTitle = "Mission 13";
			MissionDescription = "Defend the port. Sink the pirate ships";
			break;
		case 13:
			MissionTitle = "Mission 14";
			MissionDescription = "Destroy the pirate galleon";
			break;
		case 14:
			MissionTitle = "Mission 15";
			MissionDescription = "Protect the Governonr's ship.";
			break;
		case 15:
			MissionTitle = "Mission 16";
			MissionDescription = "Destroy Dela Corsica and it's escort";
			break;
		case 16:
			MissionTitle = "Mission 17";
			MissionDescription = "Destroy five cannon emplacements at the Puerto Rico fort";
			break;
		case 17:
			MissionTitle = "Mission 18";
			MissionDescription = "Sink 6 Spanish ships. Recover 12 supply crates";
			break;
		case 18:
			MissionTitle = "Mission 19";
			MissionDescription = "Destroy the Spanish fleet";
			break;
		case 19:
			MissionTitle = "Mission 20";
			MissionDescription = "Destroy two spanish ships of the line and rescue 20 English prisoners";
			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
