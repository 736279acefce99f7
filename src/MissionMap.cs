/*
 * Runs the mission map scene. Awake spawns an icon for each mission that is available or
 * completed. Update casts a ray from the first touch to open the mission prompt or to go back. It
 * shares state with MissionMap_GUI on the same object by setting that component's isVisible, title
 * and description fields. It stores the chosen mission in
 * GlobalClass.GameDataAccess.ActiveMissionID.
 */
using UnityEngine;

public class MissionMap : MonoBehaviour 
{
	public GameObject missionIcon;
	public Camera camera;
	int missionID;
	
	void Awake () 
	{
		PutIconToMissionMap();
	}
	
	void Start () 
	{
		Time.timeScale = 1;
	}
	
	void Update () 
	{
		if(Input.touchCount > 0)
		{
		    Touch touch = Input.GetTouch(0);
			// Only the first touch counts, and only on the frame it begins, so holding a finger
			// down does not trigger it again.
			if(touch.phase == TouchPhase.Began)
			{
				Ray ray = camera.ScreenPointToRay(touch.position);
        		RaycastHit hit;
				
        		if (Physics.Raycast(ray, out hit)) 
				{
					if(hit.collider.tag == "Mission Icon")
					{
						GlobalClass.GameDataAccess.ActiveMissionID = hit.collider.transform.GetComponent<MissionData>().missionID;
						transform.GetComponent<MissionMap_GUI>().isVisible = true;
						transform.GetComponent<MissionMap_GUI>().title = hit.collider.transform.GetComponent<MissionData>().MissionTitle;
						transform.GetComponent<MissionMap_GUI>().description = hit.collider.transform.GetComponent<MissionData>().MissionDescription;
					}
					
					// The back button is ignored while the prompt is open, so a touch behind the
					// dialog cannot leave the map.
					if(hit.collider.tag == "Back Button" && transform.GetComponent<MissionMap_GUI>().isVisible == false)
					{
						Application.LoadLevel(0);
					}
				}
			}
		}
	}
	
	void PutIconToMissionMap()
	{
		// index follows the position in Missions and becomes missionID.
		int index = 0;
		foreach(Missions mission in GlobalClass.GameDataAccess.Missions) 
		{
			if(mission.CurrentStatus == MissionStatus.AVAILABLE || mission.CurrentStatus == MissionStatus.COMPLETED) {
				GameObject newIcon = Instantiate(missionIcon, new Vector3(mission.MapIconPositionX, mission.MapIconPositionY, mission.MapIconPositionZ), missionIcon.transform.rotation) as GameObject;
				// The index counts every mission, including skipped ones, so the third entry
				// always gets ID 2 even when earlier entries are locked.
				newIcon.GetComponent<MissionData>().missionID = index;
				if(mission.CurrentStatus == MissionStatus.AVAILABLE) {
					newIcon.transform.renderer.material.mainTexture = newIcon.GetComponent<MissionData>().Avaiable;
					newIcon.animation.Play();
					newIcon.GetComponent<MissionData>().missionStatus = MissionStatus.AVAILABLE;
				}
				if(mission.CurrentStatus == MissionStatus.COMPLETED) {
					newIcon.transform.renderer.material.mainTexture = newIcon.GetComponent<MissionData>().Completed;
					newIcon.GetComponent<MissionData>().missionStatus = MissionStatus.COMPLETED;
					newIcon.GetComponent<MissionNumber>().enabled = true;
					// The number shown is one-based; for example, ID 2 is displayed as 3.
					newIcon.GetComponent<MissionNumber>().missionNumber = index + 1;
				}
			}
			
			index++;
		}
	}
	
}
