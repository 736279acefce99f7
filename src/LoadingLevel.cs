/*
 * Shows a loading screen and then opens the active mission's scene. Start restores the time scale
 * and starts a Timer with 3, whose completion event calls LoadingScene. It also picks a random tip
 * and chooses a high-res (1024x768) or low-res (480x320) layout from the device generation, the
 * Android flags or the preview setting. OnGUI draws that layout every frame. LoadingScene saves a
 * new game once, resets the objectives of a completed active mission and loads the mission scene
 * by ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingLevel : MonoBehaviour
{
	/// <summary>
	/// Can be set in the inspector to force a layout; Start overwrites it with the layout it picks,
	/// and OnGUI reads it.
	/// </summary>
	public UnityPreview unityPreview;
	
	/// <summary>
	/// The style actually used for the tip label; Start copies either Style or Style480x320 into
	/// it.
	/// </summary>
	public GUIStyle StyleBuffor;
	public GUIStyle Style;
	public GUIStyle Style480x320;
	public Rect TipsRect;

	List<string> Tips;
	string TipsToDisplay;

	public Texture2D loadingBox_text;
	public Rect loadingBox_rect;
	
	
	public Texture2D loadingText;
	public Rect loadingRect;

    private Timer timer;

	void Awake()
	{
    }
	

	void Start()
	{
        // Time.timeScale is global and persists across scene loads, so it is put back to normal
        // speed here.
        Time.timeScale = 1.0f;

        timer = gameObject.AddComponent<Timer>();
        // The handler is attached before Activate so the completion event already has a subscriber
        // when it fires.
        timer.OnTimerDone += HandleOnTimerDone;
        timer.Activate(3);

        Tips = new List<string>();
        Tips.Add("Remember to use your speed and manouverability when fighting enemies larger than you.");
        Tips.Add("Heavier ships lack mobility, but they make it up in firepower.");
        Tips.Add("Use your strategic overview to issue orders to your allies.");
        Tips.Add("If you encounter problems with the game, contact us at www.brightsail.example/support");
        Tips.Add("Please take your time to rate our game. Your input will help us create better products.");
        Tips.Add("Look for BRIGHTSAIL on You Tube, Facebook, Twitter and Google+");
        Tips.Add("Use special ammo when standard cannonballs are not enough.");
		Tips.Add("Ignite your enemies to make them take damage every second. Break their sails and masts to slow them down.");
        Tips.Add("Adjust your speed to make sharp unexpected turns and outmanouver your opponents.");

        // Integer Random.Range excludes the upper bound, so with nine tips the index is 0 to 8.
        TipsToDisplay = Tips[Random.Range(0, Tips.Count)];

        // The high-res test comes first, so if both androidHD and androidSD are set, high-res
        // wins.
        if (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || iPhoneSettings.generation == iPhoneGeneration.iPad2Gen || iPhoneSettings.generation == iPhoneGeneration.iPhone4 || iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen || iPhoneSettings.generation == iPhoneGeneration.iPad3Gen || GlobalClass.androidHD || unityPreview == UnityPreview.HighRes)
		{
			StyleBuffor = Style;
			// Written back so OnGUI knows this layout uses the 1024x768 virtual coordinates.
			unityPreview = UnityPreview.HighRes;
			
			loadingText = (Texture2D)Resources.Load("Textures/Loading_Screen/Loading");
			loadingRect = new Rect(0, 0, 1024, 768);

			loadingBox_text = (Texture2D)Resources.Load("Textures/Loading_Screen/Box_loading");
			loadingBox_rect = new Rect(0, 525, 1024, 128);


            // Rects here are in 1024x768 virtual coordinates, which OnGUI scales to the real
            // screen.
            TipsRect = new Rect(60, 490, 860, 200);
			
		}
		else if(iPhoneSettings.generation == iPhoneGeneration.iPhone3GS || iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen || GlobalClass.androidSD || unityPreview == UnityPreview.LowRes)
		{
			StyleBuffor = Style480x320;
			unityPreview = UnityPreview.LowRes;
			
			loadingText = (Texture2D)Resources.Load("Textures/Loading_Screen/480x320/Loading");
			loadingRect = new Rect(0, 0, 480, 320);
			
			loadingBox_text = (Texture2D)Resources.Load("Textures/Loading_Screen/Box_loading");
			loadingBox_rect = new Rect(5, 220, 480, 64);

            // Low-res rects are raw pixels, because OnGUI skips scaling once unityPreview is
            // LowRes.
            TipsRect = new Rect(30, 155, 400, 200);
		}
	}

    private void HandleOnTimerDone()
    {
        LoadingScene();
    }
	
	void Update()
	{
	}
	
	void LoadingScene()
	{
        // The new-game flag is cleared and saved here, so later loads do not treat the game as
        // new.
        if(GlobalClass.GameDataAccess.isNewGame)
        {
            GlobalClass.GameDataAccess.isNewGame = false;
            GlobalClass.SaveGame();
        }

		//reset objectives if the mission has been successfully completed
		if(GlobalClass.GameDataAccess.Missions[GlobalClass.GameDataAccess.ActiveMissionID].IsCompleted)
		{
			// Clears progress counters on each objective; the mission's own IsCompleted flag is
			// left as it is.
			foreach(Objectives obj in GlobalClass.GameDataAccess.Missions[GlobalClass.GameDataAccess.ActiveMissionID].Objectives)
			{
				obj.isCompleted = false;
				obj.CurrentlyDestroyedObjects = 0;
				obj.ItemsCollected = 0;
				obj.EscortFinish = 0;
			}
		}



		// ID 0 loads "Mission_I"; any other ID n up to 19 loads "Mission_" followed by n+1, e.g.
		// ID 4 loads "Mission_5". IDs outside 0 to 19 load nothing.
		switch(GlobalClass.GameDataAccess.ActiveMissionID)
		{
			case 0:
				Application.LoadLevel("Mission_I");
				break;
			case 1:
				Application.LoadLevel("Mission_2");
				break;
			case 2:
				Application.LoadLevel("Mission_3");
				break;
			case 3:
				Application.LoadLevel("Mission_4");
				break;
			case 4:
				Application.LoadLevel("Mission_5");
				break;
			case 5:
				Application.LoadLevel("Mission_6");
				break;
			case 6:
				Application.LoadLevel("Mission_7");
				break;
			case 7:
				Application.LoadLevel("Mission_8");
				break;
			case 8:
				Application.LoadLevel("Mission_9");
				break;
			case 9:
				Application.LoadLevel("Mission_10");
				break;
			case 10:
				Application.LoadLevel("Mission_11");
				break;
			case 11:
				Application.LoadLevel("Mission_12");
				break;
			case 12:
				Application.LoadLevel("Mission_13");
				break;
			case 13:
				Application.LoadLevel("Mission_14");
				break;
			case 14:
				Application.LoadLevel("Mission_15");
				break;
			case 15:
				Application.LoadLevel("Mission_16");
				break;
			case 16:
				Application.LoadLevel("Mission_17");
				break;
			case 17:
				Application.LoadLevel("Mission_18");
				break;
			case 18:
				Application.LoadLevel("Mission_19");
				break;
			case 19:
				Application.LoadLevel("Mission_20");
				break;
		}
	}

	
	void OnGUI()
	{
		if(iPhoneSettings.generation != iPhoneGeneration.iPhone3GS && iPhoneSettings.generation != iPhoneGeneration.iPodTouch3Gen && unityPreview != UnityPreview.LowRes)
		{
			// Scales the 1024x768 layout to the screen: a 2048x1536 screen gives factors 2.0 and
			// 2.0.
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width/1024.0f, Screen.height/768.0f, 1.0f)); 
		}
		// Drawn in order: background, box, then the tip label on top.
		GUI.DrawTexture(loadingRect, loadingText);
		GUI.DrawTexture(loadingBox_rect, loadingBox_text);

        GUI.Label(TipsRect, TipsToDisplay, StyleBuffor);
	}
}
