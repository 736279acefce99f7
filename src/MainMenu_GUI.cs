/*
 * Builds the main menu with immediate-mode GUI. Awake loads the saved game when a save file exists
 * or starts a fresh one. Start picks high- or low-resolution textures, styles and rectangles for
 * the device, and OnGUI draws them and reacts to clicks on every GUI event. New Game either starts
 * play at once or, when GameDataAccess.isNewGame is false, hands the dialog textures and
 * rectangles to a QuestionWindow on the same object and shows it. While that window is open,
 * isVisible blocks every menu button and guiDepth puts the menu behind it. Continue, Credits and a
 * direct New Game load other scenes.
 */
using UnityEngine;

public class MainMenu_GUI : MonoBehaviour {

    // Obsługiwane rozdzielczości na systemie iOS:
    //resolution = iPhone 4s (960x640)
    //resolution = iPhone 3gs (480x320) 
    //resolution = iPhone 4 (960x640)
    //resolution = iPhone 5 (1136x640).
    //resolution = iPad (1024x768)
    //resolution = iPad mini (1024x768)
    //resolution = iPad 4-3gen (2048x1536)

    public UnityPreview unityPreview;

    /// <summary>
    /// The Buffor fields are working copies that Start points at either the full-size or the
    /// 480x320 style and font; OnGUI draws its buttons with StyleBuffor, and StyleQuestionBuffor is
    /// handed to the QuestionWindow.
    /// </summary>
    public GUIStyle Style, Style480x320, StyleBuffor, StyleGrey, StyleQuestion480x320, StyleQuestion, StyleQuestionBuffor;
    public Font GreyFont32, GreyFont82, GreyFontBuffor;
    public GameObject AdModControl;

    public Texture2D BackgroundText;
    public Rect BackgroundRect;

    public Texture2D RoyalSailsText;
    public Rect RoyalSailsRect;

    public Texture2D FacebookText;
    public Rect FacebookRect;

    public Texture2D MusicOffIconText, MusicONIconText;
    /// <summary>
    /// Holds whichever of the two music textures matches GameDataAccess.soundOn; it is set in Start
    /// and swapped by the music button in OnGUI.
    /// </summary>
    private Texture2D MusicIconText;
    public Rect MusicIconRect;

    public Rect NewGameLabelRect;
    public Rect ContinueLabelRect;

    public Texture2D PanelText;
    public Rect PanelRect;

    // TextureUI Back_Rect - Prompt
    public Texture2D promtBackgroundText;
    public Rect promtBackgroundRect;
    // TextureUI Back_Rect - Dialog Window Box
    public Texture2D dialogWindowText;
    public Rect dialogWindowRect;
    public Texture2D buttonOKText;
    public Rect buttonOKRect;
    public Texture2D buttonCancelText;
    public Rect buttonCancelRect;
    /// <summary>
    /// Set to true by New Game when it shows the QuestionWindow; while true, every menu button in
    /// OnGUI ignores clicks.
    /// </summary>
    public bool isVisible;

    public Rect descriptionRect;

    public Texture2D NewGameText, NewGameOnText;
    public Rect NewGameRect;

    public Texture2D ContinueText, ContinueOnText, ContinueOffText;
    public Rect ContinueRect;

    public Texture2D CreditsText, CreditsOnText;
    public Rect CreditsRect;

    /// <summary>
    /// Passed to GUI.depth on each OnGUI call; Unity draws lower depths on top, so raising it to 1
    /// while the QuestionWindow uses 0 keeps the dialog above the menu.
    /// </summary>
    public int guiDepth;
    /// <summary>
    /// Exposes the GUI.matrix currently in effect, which OnGUI replaces with a scale matrix on
    /// high-resolution layouts.
    /// </summary>
    public Matrix4x4 GUIMatrix {
        get {
            return GUI.matrix;
        }
    }
    /// <summary>
    /// Runs before Start, so GameDataAccess is filled from the save or a new game by the time Start
    /// reads soundOn and OnGUI reads isNewGame.
    /// </summary>
    void Awake()
    {
        Debug.Log("Save istnieje : "+GlobalClass.CheckFileExist());
        if(GlobalClass.CheckFileExist())
        {
            GlobalClass.LoadGame();
        }
        else
        {
            GlobalClass.StartGame();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Invoke finds AdModEnable by its name string one second later, so renaming that method
        // breaks the call without a compile error; the sleep timeout keeps the screen from dimming
        // while the menu waits.
        Invoke("AdModEnable",1.0f);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        guiDepth = 0;
        isVisible = false;

        // This first icon choice uses the inspector textures; the branches below may reload both
        // music textures, which is why the same choice is repeated after them.
        if(GlobalClass.GameDataAccess.soundOn)
            MusicIconText = MusicONIconText;
        else
            MusicIconText = MusicOffIconText;

        // The high-resolution branch covers the listed iPads, iPhone 4, fourth-generation iPod
        // touch, Android HD or the editor preview flag. Each branch sets unityPreview at its end,
        // which OnGUI also checks when deciding whether to scale. A device matching neither branch
        // keeps the inspector's textures, rectangles and styles.
        if (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || iPhoneSettings.generation == iPhoneGeneration.iPad2Gen || iPhoneSettings.generation == iPhoneGeneration.iPhone4 || iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen || iPhoneSettings.generation == iPhoneGeneration.iPad3Gen || GlobalClass.androidHD || unityPreview == UnityPreview.HighRes)
        {
            StyleBuffor = Style;
            GreyFontBuffor = GreyFont82;
            StyleQuestionBuffor = StyleQuestion;
            // GUIStyle is a reference type, so this also turns on word wrap in the StyleQuestion
            // style it now points to.
            StyleQuestionBuffor.wordWrap = true;
            unityPreview = UnityPreview.HighRes;

            BackgroundText = (Texture2D)Resources.Load("Textures/Main_menu/ilustracja");
            // Rectangles in this branch are in a 1024x768 virtual space that OnGUI scales to the
            // real screen.
            BackgroundRect = new Rect(0, 0, 1024, 768);

            RoyalSailsText = (Texture2D)Resources.Load("Textures/Main_menu/logo_rs");
            RoyalSailsRect = new Rect(10, 20, 1024, 256);

            FacebookText = (Texture2D)Resources.Load("Textures/Main_menu/Facebook");
            FacebookRect = new Rect(790, 550, 256, 256);

            MusicONIconText = (Texture2D)Resources.Load("Textures/Main_menu/Music");
            MusicOffIconText = (Texture2D)Resources.Load("Textures/Main_menu/Music_Off");

            MusicIconRect = new Rect(0, 550, 256, 256);

            NewGameLabelRect = new Rect(60,620,350,90);
            ContinueLabelRect = new Rect(595,620,260,79);

            NewGameText = (Texture2D)Resources.Load("Textures/Main_menu/New Game off");
            ContinueText = (Texture2D)Resources.Load("Textures/Main_menu/Continue off");
            CreditsText = (Texture2D)Resources.Load("Textures/Main_menu/Credits off");

            NewGameOnText = (Texture2D)Resources.Load("Textures/Main_menu/New Game on");
            ContinueOnText = (Texture2D)Resources.Load("Textures/Main_menu/Continue on");
            CreditsOnText = (Texture2D)Resources.Load("Textures/Main_menu/Credits on");

            ContinueOffText = (Texture2D)Resources.Load("Textures/Main_menu/Continue_Gray_off");

            NewGameRect = new Rect(320,270,439,129);
            ContinueRect = new Rect(320, 400, 439, 129);
            CreditsRect = new Rect(320, 530, 439, 129);

            dialogWindowText = (Texture2D)Resources.Load("Textures/Main_menu/Dialog_Window_Box");
            dialogWindowRect = new Rect(182f, 250f, 700f, 400f);

            buttonOKText = (Texture2D)Resources.Load("Textures/Mission_Map/Icons/ok");
            buttonOKRect = new Rect(360, 520, 140, 140);

            buttonCancelText = (Texture2D)Resources.Load("Textures/Mission_Map/Icons/cancel");
            buttonCancelRect = new Rect(547, 520, 140, 140);

            descriptionRect = new Rect(366, 400, 300, 256);

            promtBackgroundText = (Texture2D)Resources.Load("Textures/Main_menu/Promt_background");
            promtBackgroundRect = new Rect(0f, 0f, 1024f, 768f);
        }
        else if (iPhoneSettings.generation == iPhoneGeneration.iPhone3GS || iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen || GlobalClass.androidSD || unityPreview == UnityPreview.LowRes)
        {
            StyleBuffor = Style480x320;
            GreyFontBuffor = GreyFont32;
            StyleQuestionBuffor = StyleQuestion480x320;
            StyleQuestionBuffor.wordWrap = true;
            unityPreview = UnityPreview.LowRes;

            BackgroundText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/ilustracja");
            // Rectangles here are raw screen pixels for 480x320, since OnGUI applies no scale
            // matrix in low-resolution mode; the background rectangle is slightly larger than that
            // screen.
            BackgroundRect = new Rect(0, 0, 487, 346);

            RoyalSailsText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/logo_rs");
            RoyalSailsRect = new Rect(-20, 5, 512, 128);

            FacebookText = (Texture2D)Resources.Load("Textures/Main_menu/Facebook");
            FacebookRect = new Rect(395, 235, 92, 92);

            MusicONIconText = (Texture2D)Resources.Load("Textures/Main_menu/Music");
            MusicOffIconText = (Texture2D)Resources.Load("Textures/Main_menu/Music_Off");

            MusicIconRect = new Rect(0, 235, 92, 92);

            NewGameLabelRect = new Rect(60, 269, 140, 35);
            ContinueLabelRect = new Rect(265, 269, 100, 35);

            NewGameText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/New Game off 480x320");
            ContinueText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/Continue off 480x320");
            CreditsText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/Credits off 480x320");

            NewGameOnText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/New Game on 480x320");
            ContinueOnText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/Continue on 480x320");
            CreditsOnText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/Credits on 480x320");

            ContinueOffText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/Continue_Gray_off_480x320");

            NewGameRect = new Rect(143, 115, 200, 59);
            ContinueRect = new Rect(143, 175, 200, 59);
            CreditsRect = new Rect(143, 235, 200, 59);

            dialogWindowText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/Dialog_Window_Box");
            dialogWindowRect = new Rect(50f, 0f, 387f, 280f);

            buttonOKText = (Texture2D)Resources.Load("Textures/Mission_Map/Icons/ok");
            buttonOKRect = new Rect(111, 166, 128, 128);

            buttonCancelText = (Texture2D)Resources.Load("Textures/Mission_Map/Icons/cancel");
            buttonCancelRect = new Rect(237, 165, 128, 128);

            descriptionRect = new Rect(116, 120, 250, 256);

            promtBackgroundText = (Texture2D)Resources.Load("Textures/Main_menu/480x320/Promt_background");
            promtBackgroundRect = new Rect(0f, 0f, 480f, 320f);
        }
        // Repeats the icon choice so it points at the music textures just loaded rather than the
        // inspector ones.
        if (GlobalClass.GameDataAccess.soundOn)
            MusicIconText = MusicONIconText;
        else
            MusicIconText = MusicOffIconText;
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Calls hideBanner with false, the opposite of the true that every scene change below passes
    /// before leaving the menu.
    /// </summary>
    void AdModEnable()
    {
        AdMobAndroid.hideBanner(false);
    }
    /// <summary>
    /// Called for each GUI event, often several times per frame; the draw order is background,
    /// logo, then buttons, so later buttons sit on top wherever rectangles overlap.
    /// </summary>
    void OnGUI()
    {
        // Scales the 1024x768 layout to the screen except in low-resolution mode; for example a
        // 2048x1536 screen gets factors 2 and 2, so NewGameRect (320,270,439,129) is drawn at
        // (640,540) with size 878x258.
        if (iPhoneSettings.generation != iPhoneGeneration.iPhone3GS && iPhoneSettings.generation != iPhoneGeneration.iPodTouch3Gen && unityPreview != UnityPreview.LowRes)
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity,
            new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f));

        // Set before any drawing so the whole menu uses this depth; it becomes 1 once the
        // QuestionWindow is opened.
        GUI.depth = guiDepth;

        GUI.DrawTexture(BackgroundRect, BackgroundText);

        GUI.DrawTexture(RoyalSailsRect, RoyalSailsText);

        #region New Game
        // isVisible is true while the question window is open, so the menu buttons do nothing then.
        if (GUI.Button(NewGameRect, NewGameText, StyleBuffor) && !isVisible)
        {
            // Swaps in the pressed texture, which every later OnGUI call then draws for this
            // button.
            NewGameText = NewGameOnText;
            // When isNewGame is false the menu does not start a game here; it copies its
            // resolution-specific styles, textures and rectangles into the QuestionWindow and
            // shows it. Otherwise it calls StartGame, hides the banner and loads scene index 2.
            if (!GlobalClass.GameDataAccess.isNewGame)
            {
                // GetComponent looks for the QuestionWindow on this same GameObject; if none is
                // attached it returns null and these assignments throw.
                GetComponent<QuestionWindow>().Style = Style;
                GetComponent<QuestionWindow>().StyleQuestionBuffor = StyleQuestionBuffor;

                GetComponent<QuestionWindow>().promtBackgroundText = promtBackgroundText;
                GetComponent<QuestionWindow>().dialogWindowText = dialogWindowText;
                GetComponent<QuestionWindow>().promtBackgroundRect = promtBackgroundRect;
                GetComponent<QuestionWindow>().dialogWindowRect = dialogWindowRect;

                GetComponent<QuestionWindow>().buttonOKRect = buttonOKRect;
                GetComponent<QuestionWindow>().buttonOKText = buttonOKText;
                GetComponent<QuestionWindow>().buttonCancelRect = buttonCancelRect;
                GetComponent<QuestionWindow>().buttonCancelText = buttonCancelText;

                GetComponent<QuestionWindow>().descriptionRect = descriptionRect;

                // Both flags are set together: the window's own flag shows it and this one blocks
                // the menu buttons, while the depth values below keep the window drawn on top.
                GetComponent<QuestionWindow>().isVisible = true;
                isVisible = true;
                GetComponent<QuestionWindow>().guiDepth = 0;
                guiDepth = 1;
                NewGameOnText = NewGameText;
            }
            else
            {
                GlobalClass.StartGame();
                AdMobAndroid.hideBanner(true);
                Application.LoadLevel(2);
            }
        }
        #endregion
        #region Continue
        #region Continue OffLevel Load
        // With isNewGame true, the grey Continue texture is drawn in place of the normal one.
        if (GlobalClass.GameDataAccess.isNewGame)
        {
            if (GUI.Button(ContinueRect, ContinueOffText, StyleBuffor) && !isVisible)
            {
            }
        }
        else
        {
            // Otherwise Continue reloads the save into GameDataAccess before loading scene index
            // 1, so that scene starts from saved data.
            if (GUI.Button(ContinueRect, ContinueText, StyleBuffor) && !isVisible)
            {
                ContinueText = ContinueOnText;
                GlobalClass.LoadGame();
                AdMobAndroid.hideBanner(true);
                Application.LoadLevel(1);
            }
        }
        #endregion
        #endregion
        #region Credits
        // Credits loads its scene by name rather than by build index, so a scene with that exact
        // name must be in the build.
        if (GUI.Button(CreditsRect, CreditsText, StyleBuffor) && !isVisible)
        {
            CreditsText = CreditsOnText;
            AdMobAndroid.hideBanner(true);
            Application.LoadLevel("Credits");
        }
        #endregion

        // Opens an external web page in the system browser through Application.OpenURL.
        if (GUI.Button(FacebookRect, FacebookText, StyleBuffor) && !isVisible)
        {
            Application.OpenURL("http://www.facebook.com/MINEROGAMES");
        }
        // Toggles sound: it flips soundOn, saves at once so the choice survives a restart, swaps
        // the icon, and stops or starts the AudioSource on the object tagged MainCamera. If no
        // object has that tag, FindWithTag returns null and the audio access throws.
        if (GUI.Button(MusicIconRect, MusicIconText, StyleBuffor) && !isVisible)
        {
            // Musicon
            GameObject mainCamera = GameObject.FindWithTag("MainCamera");

            if (GlobalClass.GameDataAccess.soundOn)
            {
                MusicIconText = MusicOffIconText;
                GlobalClass.GameDataAccess.soundOn = false;
                GlobalClass.SaveGame();
                mainCamera.audio.Stop();

            }
            else
            {
                MusicIconText = MusicONIconText;
                GlobalClass.GameDataAccess.soundOn = true;
                GlobalClass.SaveGame();
                // Play is guarded so that turning sound back on while the clip is still playing
                // does not restart it from the beginning.
                if (!mainCamera.audio.isPlaying)
                {
                    mainCamera.audio.Play();
                }
            }
        }
    }
}
