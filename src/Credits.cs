/*
 * Runs a scrolling credits screen. Start picks a high- or low-resolution layout, font and
 * parchment textures from the device generation, the Android flags or the unityPreview setting.
 * Update moves the text rectangle upward and wraps it back to its start. OnGUI draws the text
 * between the parchment pieces and adds a button that loads scene 0. Start sets Time.timeScale to
 * 1 because the deltaTime-based scroll does not move while time is stopped.
 */
using UnityEngine;

public class Credits : MonoBehaviour 
{
	public UnityPreview unityPreview;
	
	public GUIStyle Style;
	public Texture2D papirusTopTex;
	public Rect papirusTopRect;
	public Texture2D papirusMiddleTex;
	public Rect papirusMiddleRect;
	public Texture2D papirusBottomTex;
	public Rect papirusBottomRect;
	public Texture2D buttonTex;
	public Rect buttonRect;
	public Texture2D currentText;
	public Rect currentTextRect;
	
	public string CreditsTxt;
	void Awake() {
        // Frees assets that nothing references any more, before Start loads this screen's font and
        // textures.
        Resources.UnloadUnusedAssets();
    }
	void Start () 
	{
		CreditsTxt = "\n\n" +
					"\n\n" +
					"Royal Sails Ver: 1.0.4\n" +
					"Copyright for NORTHWIND STUDIO 2012\n" +
					"www.northwind-studio.example\n\n" +
					"Project Lead & Produced by\n" +
					"Tom Harlow\n\n" +
					"Lead Programmer\n" +
					"Mark Ellison\n\n" +
					"Lead Artist:\n" +
					"Sam Porter\n\n" +
					"Developers:\n" +
					"Tom Harlow\n\n" +
					"3D Graphics:\n" +
					"Neil Carver\n\n" +
					"Story and Scenario:\n" +
					"Owen Blake\n\n" +
					"Business Development Manager:\n" +
					"Ivan Marsh\n\n" +
					"Music\n" +
					"'Honor To Us' \n" +
					"Erik Lindqvist\n\n" +
					"Sound\n" +
					"Paul Brennan\n\n" +
					"Special Thanks to:\n" +
					"Greg Holt\n" +
					"Victor Hale\n" +
					"Dean Fisher\n" +
					"Rob Tanner\n" +
					"Leo Grant\n\n" +
					"The game is dedicated to our families for their patience and support. \n" +
					"Players we apologize for our mistakes ;)\n\n" +
					"If you need any support go to:\n" +
					"www.northwind-studio.example/forum\n";
		
		// The high-resolution branch wins whenever any of its conditions holds. If neither branch
		// matches, the rects and textures set in the inspector stay as they are.
		if(iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || iPhoneSettings.generation == iPhoneGeneration.iPad2Gen || iPhoneSettings.generation == iPhoneGeneration.iPhone4 || 	
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen || GlobalClass.androidHD || iPhoneSettings.generation == iPhoneGeneration.iPad3Gen || unityPreview == UnityPreview.HighRes)
		{
			// This is written back so that Update and OnGUI, which test only unityPreview, follow
			// the same layout even when the branch was chosen by device generation.
			unityPreview = UnityPreview.HighRes;
			Style.font = (Font)Resources.Load("Fonts/Arno Pro 32");
			papirusTopRect    = new Rect( -138,   0, 1300, 177);
			papirusMiddleRect = new Rect( -138, 177, 1300, 332);
			papirusBottomRect = new Rect( -138, 509, 1300, 261);
			buttonRect        = new Rect(  680, 510,  129, 129);
			currentTextRect   = new Rect(  240, 265,  577, 1995);
			buttonTex            = (Texture2D)Resources.Load("Textures/GUI/lak");
			papirusTopTex        = (Texture2D)Resources.Load("Textures/Story/1024x768/papirus_top_1024x768");
			papirusMiddleTex     = (Texture2D)Resources.Load("Textures/Story/1024x768/papirus_middle_1024x768");
			papirusBottomTex     = (Texture2D)Resources.Load("Textures/Story/1024x768/papirus_bottom_1024x768");
		}
		else if(iPhoneSettings.generation == iPhoneGeneration.iPhone3GS || iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen || GlobalClass.androidSD || unityPreview == UnityPreview.LowRes)
		{
			unityPreview = UnityPreview.LowRes;
			Style.font = (Font)Resources.Load("Fonts/Arno Pro 16");
			papirusTopRect    = new Rect(  0,   0, 480, 79);
			papirusMiddleRect = new Rect(  0,  79, 480, 131);
			papirusBottomRect = new Rect(  0, 210, 480, 112);
			buttonRect        = new Rect(315, 210,  64, 64);
			currentTextRect   = new Rect(120, 80, 245, 1410);
			buttonTex        = (Texture2D)Resources.Load("Textures/GUI/lak");
			papirusTopTex    = (Texture2D)Resources.Load("Textures/Story/480x320/papirus_top_480x320");
			papirusMiddleTex = (Texture2D)Resources.Load("Textures/Story/480x320/papirus_middle_480x320");
			papirusBottomTex = (Texture2D)Resources.Load("Textures/Story/480x320/papirus_bottom_480x320");
		}
		
		Time.timeScale = 1;
	}
	
	void Update ()
	{
		// Wraps the text back to its start once it has scrolled far enough. In low-res it moves
		// from 80 to -905, which is 985 units at 25 per second, about 39 seconds. In high-res it
		// moves from 265 to -1790, which is 2055 units at 50 per second, about 41 seconds.
		if(unityPreview == UnityPreview.LowRes && currentTextRect.y <= -905) {
			currentTextRect.y = 80;
		}
		if(unityPreview == UnityPreview.HighRes && currentTextRect.y <= -1790) {
			currentTextRect.y = 265;
		}
		
		if(unityPreview == UnityPreview.LowRes) {
			currentTextRect.y = currentTextRect.y - 25 * Time.deltaTime;
		} else {
			currentTextRect.y = currentTextRect.y - 50 * Time.deltaTime;
		}
	}
	
	void OnGUI(){
		if(iPhoneSettings.generation != iPhoneGeneration.iPhone3GS && iPhoneSettings.generation != iPhoneGeneration.iPodTouch3Gen && unityPreview != UnityPreview.LowRes) {
			// Scales the 1024x768 layout to the real screen; for example, a 2048x1536 screen gives
			// a factor of 2 on both axes. Low-res layouts are drawn in raw pixels.
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f));
		}
		
		// The draw order matters. The middle piece goes under the text and the bottom and top
		// pieces go over it, so the scrolling text shows only through the middle area.
		GUI.DrawTexture(papirusMiddleRect, papirusMiddleTex);
		GUI.Label(currentTextRect, CreditsTxt, Style);
		GUI.DrawTexture(papirusBottomRect, papirusBottomTex);
		GUI.DrawTexture(papirusTopRect, papirusTopTex);
		
		if(GUI.Button(buttonRect, buttonTex, Style))
		{
			Application.LoadLevel(0);
		}
	}
}
