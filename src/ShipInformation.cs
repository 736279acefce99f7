/*
 * Shows a ship briefing panel (a picture, a scrollable description and an OK button) at the start
 * of missions 0, 4, 9 and 15, and keeps the game paused until the button is pressed. Start first
 * decides whether the panel applies. For any other mission it hands control straight to the Gui
 * component by setting showGameGUI and restoring time. Otherwise Start picks a low-resolution or
 * high-resolution layout and loads the matching texture from Resources along with fixed
 * rectangles. OnGUI draws that layout on every GUI pass, and the OK button ends the pause,
 * disables this component and sets showGameGUI so the Gui component takes over.
 */
using UnityEngine;

public class ShipInformation : MonoBehaviour
{
    public UnityPreview unityPreview;
    public GUIStyle StyleHD;
    public GUIStyle StyleSD;
    public GUIStyle Style;
    public Texture2D shipInformationTexture;
    public Rect shipInformationRect;
    private Transform myTransform;

    public Texture2D okButtonTexture;
    public Rect okButtonRect;

    /// <summary>
    /// Scroll offset of the description view, kept between OnGUI calls so the player's scrolling
    /// persists; it starts at the top.
    /// </summary>
    private Vector2 scrollPositionNarratorText = new Vector2(0, 0);
    public string shipDescription;
    public Rect shipDescriptionRect;

	// Use this for initialization
	void Start ()
    {
        // Only these four mission IDs get a panel. For every other mission the component disables
        // itself before anything is loaded, shows the game GUI and sets timeScale back to 1 so
        // play runs normally.
        if (GlobalClass.GameDataAccess.ActiveMissionID != 0 && GlobalClass.GameDataAccess.ActiveMissionID != 4 && GlobalClass.GameDataAccess.ActiveMissionID != 9 && GlobalClass.GameDataAccess.ActiveMissionID != 15)
        {
            this.gameObject.GetComponent<ShipInformation>().enabled = false;
            this.gameObject.GetComponent<Gui>().showGameGUI = true;
            Time.timeScale = 1;
            return;
        }

        myTransform = this.gameObject.transform;

        // Description text per mission; the texture is chosen in the resolution branches below.
        switch (GlobalClass.GameDataAccess.ActiveMissionID)
        {
            case 0:
                shipDescription = "Small and agile raider vessel. His weapons aren't impressive, but he can hold his own against larger ships, as long as he's able to dodge their fire.";
                break;
            case 4:
                shipDescription = "Frigate is a medium sized vessel. His firepower and durability aren't as impressive as those of the larger ships, but it's a definite step up from the Pinki. It's long firing range allows it to easily deal with smaller ships.";
                break;
            case 9:
                shipDescription = "One of the biggest and the most popular ship. Armed with an impressive amount of cannons and heavily armored, this vessel is a serious threat for any opponent.";
                break;
            case 15:
                shipDescription = "The biggest, strongest and most fearsome vessel one can encounter. No other ship can match it's armor, durability, and amount of cannons. It's lack of manouverability is it's only weak point.";
                break;
            default:
                break;
        }

        // The low-resolution layout is used on the two older handheld generations, when
        // GlobalClass.androidSD is set, or when unityPreview was already LowRes in the Inspector.
        // unityPreview is then set to match, so OnGUI can test this single field.
        if (iPhoneSettings.generation == iPhoneGeneration.iPhone3GS || iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen || GlobalClass.androidSD == true || unityPreview == UnityPreview.LowRes)
        {
            unityPreview = UnityPreview.LowRes;
            this.Style = StyleSD;

            switch (GlobalClass.GameDataAccess.ActiveMissionID)
            {
                case 0:
                    shipInformationTexture = (Texture2D)Resources.Load("Textures/ShipInformation/SD/Pinki");
                    shipDescription = "Small and agile raider vessel. His weapons aren't impressive, but he can hold his own against larger ships, as long as he's able to dodge their fire.";
                    break;
                case 4:
                    shipInformationTexture = (Texture2D)Resources.Load("Textures/ShipInformation/SD/Fregata");
                    shipDescription = "Frigate is a medium sized vessel. His firepower and durability aren't as impressive as those of the larger ships, but it's a definite step up from the Pinki. It's long firing range allows it to easily deal with smaller ships.";
                    break;
                case 9:
                    shipInformationTexture = (Texture2D)Resources.Load("Textures/ShipInformation/SD/Galeon");
                    shipDescription = "One of the biggest and the most popular ship. Armed with an impressive amount of cannons and heavily armored, this vessel is a serious threat for any opponent.";
                    break;
                case 15:
                    shipInformationTexture = (Texture2D)Resources.Load("Textures/ShipInformation/SD/ShipOfTheLine");
                    shipDescription = "The biggest, strongest and most fearsome vessel one can encounter. No other ship can match it's armor, durability, and amount of cannons. It's lack of manouverability is it's only weak point.";
                    break;
                default:
                    break;
            }

			okButtonTexture = (Texture2D)Resources.Load("Textures/Mission_Map/Icons/ok");
			// Low-resolution rectangles are in raw screen pixels, since OnGUI applies no scaling
			// matrix on this path.
			okButtonRect = new Rect(210, 235, 64, 64);

			shipInformationRect = new Rect(110, 20, 269, 280);
            shipDescriptionRect = new Rect(153, 192, 180, 40);
        }
        else
        {
            unityPreview = UnityPreview.HighRes;
            this.Style = StyleHD;

            switch (GlobalClass.GameDataAccess.ActiveMissionID)
            {
                case 0:
                    shipInformationTexture = (Texture2D)Resources.Load("Textures/ShipInformation/HD/Pinki");
                    break;
                case 4:
                    shipInformationTexture = (Texture2D)Resources.Load("Textures/ShipInformation/HD/Fregata");
                    break;
                case 9:
                    shipInformationTexture = (Texture2D)Resources.Load("Textures/ShipInformation/HD/Galeon");
                    break;
                case 15:
                    shipInformationTexture = (Texture2D)Resources.Load("Textures/ShipInformation/HD/ShipOfTheLine");
                    break;
                default:
                    break;
            }

            okButtonTexture = (Texture2D)Resources.Load("Textures/Mission_Map/Icons/ok");
            // High-resolution rectangles are laid out for a 1024x768 reference screen and are
            // scaled in OnGUI.
            okButtonRect = new Rect(447, 480, 128, 128);

            shipInformationRect = new Rect(242, 50, 538, 559);
            shipDescriptionRect = new Rect(340, 395, 350, 75);
        }
	}
	
	// Update is called once per frame
	void Update()
    {
	}

    void OnGUI()
    {
        // On the high-resolution path, GUI coordinates are scaled from the 1024x768 reference to
        // the real screen. On a 2048x1536 screen the scale is 2, so shipInformationRect (242, 50,
        // 538, 559) is drawn at (484, 100, 1076, 1118).
        if(iPhoneSettings.generation != iPhoneGeneration.iPhone3GS && iPhoneSettings.generation != iPhoneGeneration.iPodTouch3Gen && unityPreview != UnityPreview.LowRes)
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f));

        // While the game GUI is hidden the game is held paused. This runs on every GUI pass, so a
        // timeScale change made elsewhere is overwritten until OK is pressed.
        if (!myTransform.GetComponent<Gui>().showGameGUI)
        {
            Time.timeScale = 0;
        }

        GUI.DrawTexture(shipInformationRect, shipInformationTexture);

        // Pressing OK resumes time, disables this component so OnGUI stops being called, and sets
        // showGameGUI, which also stops the pause above from being reapplied.
        if (GUI.Button(okButtonRect, okButtonTexture, this.Style))
        {
            Time.timeScale = 1;
            myTransform.GetComponent<ShipInformation>().enabled = false;
            myTransform.GetComponent<Gui>().showGameGUI = true;
        }

        // Narrator text displaying
        GUILayout.BeginArea(shipDescriptionRect);
        // The scroll view is sized to shipDescriptionRect in both layouts, so text longer than the
        // rectangle scrolls inside it.
        if (unityPreview == UnityPreview.LowRes)
        {
            scrollPositionNarratorText = GUILayout.BeginScrollView(scrollPositionNarratorText, GUILayout.Width(shipDescriptionRect.width), GUILayout.Height(shipDescriptionRect.height));
        }
        else
        {
            scrollPositionNarratorText = GUILayout.BeginScrollView(scrollPositionNarratorText, GUILayout.Width(shipDescriptionRect.width), GUILayout.Height(shipDescriptionRect.height));
        }
        GUILayout.Label(shipDescription, Style);
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }
}
