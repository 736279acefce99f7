/*
 * Draws the mission confirmation prompt over the map. Start chooses high- or low-resolution rects,
 * textures and label styles from the device generation, the Android flags or unityPreview. OnGUI
 * draws only while isVisible is true: a background, a dialog with the title and description that
 * MissionMap supplied, and OK and Cancel buttons. OK loads scene 4 for a new game and scene 3
 * otherwise. Cancel hides the prompt, which also makes MissionMap accept its back button again.
 */
using UnityEngine;

public class MissionMap_GUI : MonoBehaviour 
{
	public UnityPreview unityPreview;
	
	public GUIStyle StyleTitle480x320;
	public GUIStyle StyleTitle;
	public GUIStyle StyleTitleBuffor;
	public GUIStyle Style;
	public GUIStyle Style480x320;
	public GUIStyle StyleBuffor;
	
	public Texture2D boxTex;
	public Rect boxRect;
	
	public Rect descriptionTextRect;
	public Rect titleTextRect;
	
	public string description;
	public string title;

	//QuestWindow
	public Texture2D dialogWindowText;
	public Rect dialogWindowRect;
	//Buttons
	public Texture2D buttonOKText;
	public Rect buttonOKRect;
	public Texture2D buttonCancelText;
	public Rect buttonCancelRect;
	//Promt_BG
	public Texture2D promtBackgroundText;
	public Rect promtBackgroundRect;
	
	public bool isVisible;
	
	void Awake() {
        Resources.UnloadUnusedAssets();
    }
	
	void Start () 
	{
		// The prompt stays hidden until MissionMap sets this after an icon is touched.
		isVisible = false;
		
		// If neither branch matches, the rects, textures and label styles keep their inspector
		// values.
		if(iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || iPhoneSettings.generation == iPhoneGeneration.iPad2Gen || iPhoneSettings.generation == iPhoneGeneration.iPhone4 || 	
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen || GlobalClass.androidHD || iPhoneSettings.generation == iPhoneGeneration.iPad3Gen || unityPreview == UnityPreview.HighRes)
		{
			// OnGUI draws the labels with the Buffor styles, so this choice sets the label fonts.
			// The buttons always use Style.
			StyleBuffor = Style;
			StyleTitleBuffor = StyleTitle;
			
			boxTex = (Texture2D) Resources.Load("Textures/Mission_Map/InfoBox");
			boxRect = new Rect(256, 250, 512, 256);
			
			titleTextRect = new Rect(430, 325, 512, 200);
			descriptionTextRect = new Rect(350, 380, 320, 110);
			
			dialogWindowText = (Texture2D)Resources.Load("Textures/Main_menu/Dialog_Window_Box");
			dialogWindowRect = new Rect(180, 200, 700, 400);
			
			buttonOKText = (Texture2D)Resources.Load("Textures/Mission_Map/Icons/ok");
			buttonOKRect = new Rect(365, 460, 140, 140);
			
			buttonCancelText = (Texture2D)Resources.Load("Textures/Mission_Map/Icons/cancel");
			buttonCancelRect = new Rect(538, 460, 140, 140);
			
			promtBackgroundText = (Texture2D) Resources.Load("Textures/Main_menu/Promt_background");
			promtBackgroundRect = new Rect(0, 0, 1024, 768);		
		}
		else if(iPhoneSettings.generation == iPhoneGeneration.iPhone3GS || iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen || GlobalClass.androidSD || unityPreview == UnityPreview.LowRes)
		{
			StyleBuffor = Style480x320;
			StyleTitleBuffor = StyleTitle480x320;
			
			boxTex = (Texture2D) Resources.Load("Textures/Mission_Map/InfoBox");
			boxRect = new Rect(0, 50, 512, 256);

			titleTextRect = new Rect(200, 100, 512, 256);
			descriptionTextRect = new Rect(105, 135, 270, 60);
			
			dialogWindowText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/Dialog_Window_Box");
			dialogWindowRect = new Rect(50, 0, 387, 280);
			
			buttonOKText = (Texture2D)Resources.Load("Textures/Mission_Map/Icons/ok");
			buttonOKRect = new Rect(111, 166, 128, 128);
			
			buttonCancelText = (Texture2D)Resources.Load("Textures/Mission_Map/Icons/cancel");
			buttonCancelRect = new Rect(237, 165, 128, 128);
			
			promtBackgroundText = (Texture2D) Resources.Load("Textures/Main_menu/480x320/Promt_background");
			promtBackgroundRect = new Rect(0, 0, 480, 320);		
		}
	}
	
	void Update () 
	{	
	}
	
	void OnGUI() 
	{
		if(isVisible) 
		{
			// Scales the 1024x768 coordinates to the screen; for example, a 1280x800 screen gives
			// about 1.25 by 1.04. Low-res devices draw in raw pixels.
			if(iPhoneSettings.generation != iPhoneGeneration.iPhone3GS && iPhoneSettings.generation != iPhoneGeneration.iPodTouch3Gen && unityPreview != UnityPreview.LowRes) {
				GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f));	
			}
				
			// Later draws sit on top, so the background comes first, then the dialog, then the
			// buttons and labels.
			GUI.DrawTexture(promtBackgroundRect, promtBackgroundText);
			GUI.DrawTexture(dialogWindowRect, dialogWindowText);
		
			if(GUI.Button(buttonOKRect, buttonOKText, Style)) 
			{
				// isNewGame is read at the moment of the click.
				if(GlobalClass.GameDataAccess.isNewGame) {
					Application.LoadLevel(4);
				} else {
					Application.LoadLevel(3);
				}
			}
			
			if(GUI.Button(buttonCancelRect, buttonCancelText, Style))
			{
				isVisible = false;
			}
			
			GUI.Label(titleTextRect, title, StyleTitleBuffor);
			GUI.Label(descriptionTextRect, description, StyleBuffor);
		}
	}
}
