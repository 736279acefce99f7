/*
 * Shows a five-page tutorial slideshow with left and right arrow buttons. Start picks a high- or
 * low-resolution set of page textures and arrow layouts from the device generation, the Android
 * flags or the inspector's unityPreview. OnGUI draws the current page every frame. Pressing right
 * on the last page loads scene index 3.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorials_GUI : MonoBehaviour {
	
	
	public UnityPreview unityPreview;
	

	public GUIStyle	Style;
	public Texture2D actualTutorial;
	public List<Texture2D> tutorials;
	public Rect tutorialRect;
	
	public Texture2D arrowLeftText;
	public Texture2D arrowRightText;
	
	public Rect arrowLeftRect;
	public Rect arrowRightRect;
	
	/// <summary>
	/// 1-based page number: OnGUI reads tutorials[currentTutorial - 1], so the arrow handlers keep
	/// it between 1 and 5.
	/// </summary>
	public int currentTutorial;

	
	// Use this for initialization
	void Start () {
		currentTutorial = 1;
		tutorials = new List<Texture2D>();
		
		if (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || 
			iPhoneSettings.generation == iPhoneGeneration.iPad2Gen ||
			iPhoneSettings.generation == iPhoneGeneration.iPhone4 ||
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen ||
			iPhoneSettings.generation == iPhoneGeneration.iPad3Gen ||
			GlobalClass.androidHD || unityPreview ==  UnityPreview.HighRes)
		{	
			// Writes the chosen resolution back, so OnGUI's scaling check agrees with the textures
			// loaded here. That check tests unityPreview, not the Android flags.
			unityPreview = UnityPreview.HighRes;
			
			tutorials.Add((Texture2D)Resources.Load("Textures/Tutorials/1_tutorial"));
			tutorials.Add((Texture2D)Resources.Load("Textures/Tutorials/2_tutorial"));
			tutorials.Add((Texture2D)Resources.Load("Textures/Tutorials/3_tutorial"));
			tutorials.Add((Texture2D)Resources.Load("Textures/Tutorials/4_tutorial"));
			tutorials.Add((Texture2D)Resources.Load("Textures/Tutorials/5_tutorial"));

			// The high-res layout is in a 1024x768 design space, which OnGUI scales to the real
			// screen.
			tutorialRect = new Rect(0,0, 1024, 768);
			
			arrowLeftText = (Texture2D)Resources.Load("Textures/GUI/Arrow_left");
			arrowLeftRect = new Rect(50,270, 220, 220);
			
			arrowRightText = (Texture2D)Resources.Load("Textures/GUI/Arrow");
			arrowRightRect = new Rect(750,270, 220, 220);
		}
		else 
		if (iPhoneSettings.generation == iPhoneGeneration.iPhone3GS ||
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen ||
			GlobalClass.androidSD || unityPreview ==  UnityPreview.LowRes)
		{
			unityPreview = UnityPreview.LowRes;
			
			tutorials.Add((Texture2D)Resources.Load("Textures/Tutorials/480x320/1_tutorial"));
			tutorials.Add((Texture2D)Resources.Load("Textures/Tutorials/480x320/2_tutorial"));
			tutorials.Add((Texture2D)Resources.Load("Textures/Tutorials/480x320/3_tutorial"));
			tutorials.Add((Texture2D)Resources.Load("Textures/Tutorials/480x320/4_tutorial"));
			tutorials.Add((Texture2D)Resources.Load("Textures/Tutorials/480x320/5_tutorial"));

			// The low-res layout uses 480x320 screen pixels directly, because OnGUI skips the
			// scaling matrix in this case.
			tutorialRect = new Rect(0,0, 480, 320);
			
			arrowLeftText = (Texture2D)Resources.Load("Textures/GUI/Arrow_left");
			arrowLeftRect = new Rect(29,130, 72, 72);
			
			arrowRightText = (Texture2D)Resources.Load("Textures/GUI/Arrow");
			arrowRightRect = new Rect(400,130, 72, 72);
		}
	}
	
	// Update is called once per frame
	void Update () {	}
	
	void OnGUI()
	{
		if (iPhoneSettings.generation != iPhoneGeneration.iPhone3GS &&
			iPhoneSettings.generation != iPhoneGeneration.iPodTouch3Gen &&
			unityPreview !=  UnityPreview.LowRes)
		{
			// Scales 1024x768 coordinates to the screen. On a 2048x1536 screen both factors are 2,
			// so the page rect covers the whole screen.
			GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (Screen.width / 1024.0f, Screen.height / 768.0f, 1));
		}
		
		GUI.DrawTexture(tutorialRect, tutorials[currentTutorial - 1]);
		
		if(GUI.Button(arrowLeftRect, arrowLeftText, Style))
		{
			if(currentTutorial != 1)
			{
				currentTutorial -= 1;
			}
		}
		
		if(GUI.Button(arrowRightRect, arrowRightText, Style))
		{
			// Right moves forward up to page 5; on page 5 it leaves the tutorial instead of
			// advancing.
			if(currentTutorial < 5)
			{
				currentTutorial += 1;
			}
			else
			if(currentTutorial == 5)
			{				
				Application.LoadLevel(3);
			}
		}
	}
}
