/*
 * Shows the mission-won dialog: a box, a scrollable narrator story picked by the active mission
 * ID, and an OK button. Start deactivates the object and chooses SD or HD textures, style and
 * rects. OnGUI draws nothing until ShowBoxMessage sets showBoxMessage. Pressing OK once starts a
 * camera fade, schedules LoadingLevel two seconds later, updates mission progress, saves and
 * clears SceneManager. LoadingLevel hides the ad banner and loads scene index 1, or the scene
 * named Credits for mission ID 19.
 */
using UnityEngine;

public class WinEffect : MonoBehaviour
{
	/// <summary>
	/// An inspector value of LowRes forces the SD layout. Start overwrites this field with the
	/// layout it picked, so OnGUI's scaling check matches.
	/// </summary>
	public UnityPreview unityPreview;
	
	
	//The controll for displaying the ad I want.
	public GameObject      AdModControl;
	
	public GUIStyle		StyleHD;
	public GUIStyle		StyleSD;
	/// <summary>
	/// The style in use. Start copies it from StyleSD or StyleHD, and it is applied to both the OK
	/// button and the story label.
	/// </summary>
	public GUIStyle		Style;
	
	public Texture2D 	boxTexture;
	public Rect			boxRect;
	
	public string			message; 	
	public Rect				messageRect;
	
	/// <summary>
	/// The texture the OK button currently shows. It starts as the off texture, and switching it to
	/// the on texture also marks the button as already pressed.
	/// </summary>
	public Texture2D		okButtonTexture;
	public Rect				okButtonRect;
	
	public Texture2D		okButtonOffTexture;
	public Texture2D		okButtonOnTexture;
	
	/// <summary>
	/// Kept across frames because GUILayout.BeginScrollView returns the new offset on each OnGUI
	/// call. Resetting it would snap the story back to the top.
	/// </summary>
	public Vector2 scrollPositionNarratorText = Vector2.zero;
	
	/// <summary>
	/// Gates all drawing in OnGUI. Only Start clears it and only ShowBoxMessage sets it.
	/// </summary>
	public bool showBoxMessage;
	public Color color;
	
	// Use this for initialization
	void Start () 
	{
		// Deactivates this object and its children at startup, so the dialog stays hidden. The
		// rest of Start still runs, so textures and rects are ready when the object is activated
		// again.
		gameObject.SetActiveRecursively(false);

		showBoxMessage = false;
		
		// SD is chosen for the listed older devices, for androidSD, or for an inspector LowRes.
		// Every other case, including unlisted devices, falls to HD.
		if (iPhoneSettings.generation == iPhoneGeneration.iPhone3GS ||
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen ||
			GlobalClass.androidSD || unityPreview ==  UnityPreview.LowRes)
		{
			unityPreview = UnityPreview.LowRes;
			Style = StyleSD;
			
			boxTexture = (Texture2D)Resources.Load("Textures/Gui/Win/boxSD");
			// SD rects fit a 480x320 screen. The box spans x 15 to 465, leaving 15 pixels on each
			// side, and the button spans x 90 to 390, centred on 240.
			boxRect = new Rect(15, 150, 450,130);
			
			okButtonOffTexture = (Texture2D)Resources.Load("Textures/Gui/Win/buttonOffSD");
			okButtonRect = new Rect(90, 243, 300, 57);
			okButtonOnTexture = (Texture2D)Resources.Load("Textures/Gui/Win/buttonOnSD");
			
			messageRect = new Rect(60, 180, 360, 60);
		}
		else 
		{
			unityPreview = UnityPreview.HighRes;
			Style = StyleHD;
			
			boxTexture = (Texture2D)Resources.Load("Textures/Gui/Win/boxHD");
			// HD rects are in 1024x768 units and are scaled by the GUI matrix in OnGUI.
			boxRect = new Rect(55,360, 900,250);
			
			okButtonOffTexture = (Texture2D)Resources.Load("Textures/Gui/Win/buttonOffHD");
			
			okButtonRect = new Rect(260, 542, 500,113);
			okButtonOnTexture = (Texture2D)Resources.Load("Textures/Gui/Win/buttonOnHD");
			messageRect = new Rect(135, 410, 730, 125);
		}
			// The button always starts in its off state, whichever resolution was chosen.
			okButtonTexture = okButtonOffTexture;
	}

	/// <summary>
	/// Called by name through Invoke in OnGUI, two seconds after OK is pressed, so renaming it
	/// silently stops the scene change.
	/// </summary>
	void LoadingLevel() 
	{
		AdMobAndroid.hideBanner(true);
		
		// Mission ID 19 goes to the Credits scene; every other ID returns to scene index 1.
		if (GlobalClass.GameDataAccess.ActiveMissionID != 19)
		{
			Application.LoadLevel(1);
		}else
		{
			Application.LoadLevel("Credits");
		}
	}

	// Update is called once per frame
	void Update () 
	{

	}
	
	void OnGUI()
	{
		
		// Applies the 1024x768-to-screen scaling that the HD rects expect. On a 2048x1536 screen,
		// the box at (55, 360) is drawn at (110, 720). The SD path draws in raw pixels.
		if (iPhoneSettings.generation != iPhoneGeneration.iPhone3GS &&
			iPhoneSettings.generation != iPhoneGeneration.iPodTouch3Gen &&
			unityPreview !=  UnityPreview.LowRes)
		{
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (Screen.width / 1024.0f, Screen.height / 768.0f, 1));
		}
		
		if(showBoxMessage)
		{
			// The box is drawn before the button and the story area, so both appear on top of it.
			GUI.DrawTexture(boxRect, boxTexture);
			
			// Once pressed, the button shows its on texture, and pressing it again before the scene
			// changes does nothing.
			if(GUI.Button(okButtonRect, okButtonTexture, Style) && okButtonTexture != okButtonOnTexture)
			{
				okButtonTexture = okButtonOnTexture;
				// Fades the scene camera toward opaque black, while the level load waits two
				// seconds in the Invoke below.
				SceneManager.SceneCamera.gameObject.GetComponent<CameraFade>().StartFade(new Color(0, 0, 0, 1),3);
				Invoke("LoadingLevel",2f);
				
				// Unlocks the next mission, except after mission ID 19: if the active mission was
				// not already COMPLETED, mission ActiveMissionID + 1 becomes AVAILABLE. Finishing
				// mission 4 for the first time makes mission 5 available, while replaying a
				// completed mission 4 leaves mission 5 as it is. The status is read before
				// CompleteMission runs below.
				if (GlobalClass.GameDataAccess.ActiveMissionID != 19)
				{
					if (GlobalClass.GameDataAccess.Missions[GlobalClass.GameDataAccess.ActiveMissionID].CurrentStatus != MissionStatus.COMPLETED)
					{
						GlobalClass.GameDataAccess.Missions[GlobalClass.GameDataAccess.ActiveMissionID + 1].CurrentStatus = MissionStatus.AVAILABLE;
					}
				}
				
				GlobalClass.GameDataAccess.Missions[GlobalClass.GameDataAccess.ActiveMissionID].CompleteMission();
				// Saves after both mission updates, so the unlock and the completion are stored
				// together.
				GlobalClass.SaveGame();
				
				// Runs in the same frame as the button press, two seconds before LoadingLevel.
				SceneManager.Clear();
			}
			
			// The story is laid out inside messageRect with a scroll view of the same size, so
			// longer texts scroll within the box. BeginArea and BeginScrollView must be closed in
			// reverse order: EndScrollView, then EndArea.
			GUILayout.BeginArea(messageRect);
			
			if(unityPreview == UnityPreview.LowRes)
			{
				scrollPositionNarratorText = GUILayout.BeginScrollView (scrollPositionNarratorText, GUILayout.Width(messageRect.width), GUILayout.Height(messageRect.height));
			}
			else{
				scrollPositionNarratorText = GUILayout.BeginScrollView (scrollPositionNarratorText, GUILayout.Width(messageRect.width), GUILayout.Height(messageRect.height));
			}
			
			// The story is looked up from the active mission ID on every OnGUI call.
			GUILayout.Label(GetNarratorText(GlobalClass.GameDataAccess.ActiveMissionID), Style);
			
			GUILayout.EndScrollView ();
					
			
			GUILayout.EndArea();
		}
	}	
	
	// Create ShowBoxMessage function
	void ShowBoxMessage() 
	{
		// Sets the flag that makes OnGUI draw the dialog; calling it again has no further effect.
		if(showBoxMessage == false) 
		{showBoxMessage = true;}
	}
	
	// Data for narrator: story
	string GetNarratorText(int _missionID) 
	{
		// IDs without a case below return string.Empty unchanged.
		string story = string.Empty;
		
		// One case per mission ID from 0 to 19. A "\n\n" inside a story starts a new paragraph in
		// the label.
		switch (_missionID) 
		{
			case 0:
				story = "After defeating the spanish convoy, the Silver Shark resumed it's " +
						"journey, ready to continue the task assigned by the English Admiralty. " +
						"\n\n" +
						"They were ordered to assist the english fort 'Black Rock', which had been recently raided by the spanish fleet. Among the losses was a frigate with badly needed supplies." +
						"\n\n" +
						"Captain Hawkins task was to recover survivors from the wreckage along with any remaining supplies and deliver them back to 'Black Rock'.";
			break;
			
			case 1:
				story = "While the ship was being repaired and re-equipped at 'Black Rock' Captain " +
						"William and his first mate, Officer  \n\nRichard Gill, received orders " +
						"to locate and sink a group of pirate ships belonging to the Red " +
						"Brotherhood, which were constantly harassing \n\n nearby english trade routes. The Captain was ordered to investigate the Fish Throat gulf," +
						"a place that reportedly server as the Brotherhood's base of operations.";
			break;
			
			case 2:
				story = "After sinking the Red Brotherhood's ships, Sir William and his crew" +
						"immeadetly received new orders. They were to sail east" +
						"\n\nand arrive at the coast of Florida. Once there, their task was to" +
						"determine the size of the spanish fleet stationed in the area.";
			break;
			
			case 3:
				story = "The Royal Admiralty gave William and his crew a new" +
						"assignment. They were to escort a group of English trade ships" +
						"\n\nsailing to a port in the Bahamas. The ships were transporting " +
						"valuable" +
						"cargo, essential to both the crew protecting the port and the fleet ships anchored there.";
			break;
			
			case 4:
				story = "Having completed yet another dangerous task, the crew of HMS Silver Shark was given new orders. This time the Royal Admiralty" +
						"\n\nordered Captain William to seize a gunpowder transport headed for the spanish troops stationed in forts " +
						"between Cuba and \n\nFlorida. Admiral Jon Drake hoped these actions to cause a delay in" +
						"arming the Spanish forts scattered along numerous" +
						"\n\nsmall islands in this region. The enemy's defences would be severely" +
						"weakened and their army wouldn't be able to" +
						"\n\neffectively defend against the English fleet. After receiving new" +
						"orders, HMS Silver Shark left port, setting course for the coast of Florida.";
			break;
			
			case 5:
				story = "Once the gunpowder transport was intercepted and secured, Captain William was" +
						"informed of another mission from the Admiralty to be completed by him and his crew. " +
						"\n\n" +
						"Spies of the British Empire have reported that Senior Gonzalez Van Dascoo, " +
						"a Spanish admiral, was currently inspecting 'Sierra Castello' - a new " +
						"experimental frigate. " +
						"The information that this man could provide would be highly useful in further actions against the Spanish fleet.";
			break;
			
			case 6:
				story = "The captured Spanish admiral revealed information about an alliance formed between the Spanish governors and the" +
						"pirates of the Red Brotherhood. That explained " +
						"the sudden increase in " +
						"amount of raids against the english forces" +
						"\n\nAdmiral Jon Drake was convinced that the" +
						"pirates' home base had to be located somewhere on San Domingo" +
						"islands and dispatched a fleet to clear the area of any hostile activity" +
						"\n\nThis mission was given to the increasingly famous" +
						"crew of Silver Shark and" +
						"its captain, Sir William Hawkins. Their task was " +
						"to locate the pirate port and damage " +
						"it's facilities beyond repair.";
			break;
			
			case 7:
				story = "After destroying the Red Brotherhood's port, Captain William was quickly " +
						"sent on a special assignment. " +
						"This time, he was to locate and sink one of the most magnificent fregates " +
						"the Spanish fleet had to offer, the Santa Cruz.";
				
			break;
			
			case 8:
				story = "The battle with the Santa Cruz was fierce and left the " +
						"Silver Shark barely floating." +
						"\n\n" +
						"After long months of repairs and refurbishing," +
						"the Silver Shark could finally return to service." +
						"\n\nThere was no shortage of work, and soon William found himself on the " +
						"left flank of the british fleet moving to engage to the spanish force" +
						" in the Carribean Sea.";
			break;
			
			case 9:
				story = "When the British fleet emerged victorious, the still operational " +
						"vessels began to secure the northern part of the Carribean Sea.\n\n" +
						"Sir William Hawkins was ordered to escort a" +
						"gunpowder shipment to the Golden Hawk - a new british fort being constructed " +
						"to further secure the british dominance in the north.";
				
			break;
			
			case 10:
				story = "The commander of the HMS Silver Shark received another assignment from " +
						"the Admiralty - this time, he and his brave crew were to assist British ships " +
						"which were attacked and cut off by the Spanish fleet near the Pig's Bay in Cuba.";
			break;
			
			case 11:
				story = "Having liberated the British ships from Pig's Bay, Captain William and his " +
						"courageous crew set sail for a small port town at the Bermuda coast, where the Red Brotherhood pirates." +
						" have been spotted";
			break;
			
			case 12:
				story = "Admiral Jon Drake, recognizing Captain William's bravery and efficiency, " +
						"trusted him and the crew of the HMS Silver Shark with a new mission. " +
						"\n\n" +
						"They were to capture Robert the Blackbeard, a pirate responsible for constant " +
						"attacks on British ships travelling along the Bermuda - Florida supply route.";
			break;
			
			case 13:
				story = "Captain William Hawkins's reputation among other officers and the Royal court " +
						"was so great that the Governor of British Colonies himself requested William to " +
						"escort his ship to a port in the Bahamas.";
			break;
			
			case 14:
				story = "After successfully escorting the Governor to his destination, Sir William " +
						"received new orders. " +
						"\n\n" +
						"A newly-built fort was under Spanish fire on the coast of Jamaica. " +
						"Captain William and his legendary crew immediately set course for Jamaica.";
			break;
			
			case 15:
				story = "At last, the time has come when the Admiralty decided to send English" +
						"troops to disembark on the beaches of Puerto Rico. Sir Williams's orders were to bombard the spanish artillery positions at the San Salvador fort. " + 
						"\n\n" +
						"The HMS Silver Shark was to clear the path for other ships in order to make their landing easier.";
		
			break;
			
			case 16:
				story = "After destroying the Spanish artillery and the fort in Puerto Rico, Sir William receiver orders to harass the trade routes and seize any supplies heading from India " +
						"towards the Spain.";
			break;
			
			case 17:
				story = "As attacking the Spanish supply routes was becoming more and more risky, the Spanish Admiralty decided to engage the English fleet in a massive " +
						"sea battl at the coast of Cuba. " +
						"\n\n" +
						"Sir William and his ship were to protect the right flank of the English fleet.";
			break;
			
			case 18:
				story = "Having won the battle at the coast of Cuba and forcing the Spanish fleet to retreat, admiral Jon Drake gave orders to " +
						"pursue and destroy the remaining enemy forces. " +
						"\n\n" +
						"Captain William's task was to take part in the pursuit and look out for any British survivors.";
			break;
			
			case 19:
				story = "After the final victory against the spanish fleet captain Hawkins returned " +
						"home covered in glory." +
						"Admiral Jon Drake personally awarded him a medal for his service for the british crown. Richard Gill continued to serve as first officer onboard his " +
						"ship. \n\n" +
						"But with great fame come great expectations. The war was not over and soon captain " +
						"Hawkins and his crew were again ordered to set sail against the spanish armada. But " + 
						"that's a story for another time... ";
				break;
			}
		return story;
	}
}
