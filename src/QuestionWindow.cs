using UnityEngine;

/// <summary>
/// The overwrite question that New Game shows when a game is in progress. MainMenu_GUI fills the
/// styles, textures, rects, isVisible and guiDepth. OK starts a new game the way the menu's own
/// fresh path does; Cancel hides the window and gives the menu its taps back.
/// </summary>
public class QuestionWindow : MonoBehaviour {

    public GUIStyle Style;
    public GUIStyle StyleQuestionBuffor;

    public Texture2D promtBackgroundText;
    public Rect promtBackgroundRect;
    public Texture2D dialogWindowText;
    public Rect dialogWindowRect;
    public Texture2D buttonOKText;
    public Rect buttonOKRect;
    public Texture2D buttonCancelText;
    public Rect buttonCancelRect;
    public Rect descriptionRect;

    public bool isVisible;
    public int guiDepth;

    public string question = "Start a new game? Your progress will be lost.";

    void OnGUI()
    {
        if (!isVisible)
            return;

        // Same layout space as the menu that filled the rects.
        if (iPhoneSettings.generation != iPhoneGeneration.iPhone3GS && iPhoneSettings.generation != iPhoneGeneration.iPodTouch3Gen && promtBackgroundRect.width > 480f)
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity,
            new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f));

        GUI.depth = guiDepth;

        GUI.DrawTexture(promtBackgroundRect, promtBackgroundText);
        GUI.DrawTexture(dialogWindowRect, dialogWindowText);
        GUI.Label(descriptionRect, question, StyleQuestionBuffor);

        if (GUI.Button(buttonOKRect, buttonOKText, Style))
        {
            isVisible = false;
            GlobalClass.StartGame();
            AdMobAndroid.hideBanner(true);
            Application.LoadLevel(2);
        }
        if (GUI.Button(buttonCancelRect, buttonCancelText, Style))
        {
            isVisible = false;
            GetComponent<MainMenu_GUI>().isVisible = false;
        }
    }
}
