/*
 * Shows a mission's opening conversation as two portrait panels over a full-screen backdrop, then
 * hands control to the ShipInformation component when it ends. Start picks a low- or
 * high-resolution layout, fills in resource paths and panel rects, then calls SetDialogs.
 * SetDialogs loads the active mission's lines into dialogRotator and puts the first one in the
 * bottom panel. OnGUI draws the panels on every GUI pass and steps dialogIndex on Next and
 * Previous, alternating lines between the bottom and top panels. Skip, or Next on the last line,
 * enables ShipInformation and disables this component, which stops its OnGUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dialogs_GUI : MonoBehaviour {
    public GUIStyle Style1024x768;
    public GUIStyle Style480x320;
    /// <summary>
    /// The style that is actually drawn with. Start sets it to Style480x320 or Style1024x768, and
    /// OnGUI uses it for both message labels and all three buttons.
    /// </summary>
    public GUIStyle StyleBuffor;
    private Transform myTransform;
    /// <summary>
    /// Setting this to LowRes in the Inspector forces the small layout on any device. After Start
    /// it holds the chosen mode, and OnGUI applies a scaling matrix only when it is HighRes.
    /// </summary>
    public UnityPreview unityPreview;
    public Texture2D TopDialogText;
    public Texture2D BottomDialogText;
    public Texture2D backgroundText;
    public Rect TopDialogRect;
    public Rect BottomDialogRect;
    /// <summary>
    /// Text of the top panel. It is drawn only while firstNextClick is true, and Next fills it with
    /// odd-indexed lines (1, 3, ...).
    /// </summary>
    public string TopDialogMessage;
    public Rect TopDialogMessageRect;
    public string BottomDialogMessage;
    public Rect BottomDialogMessageRect;
    public Rect nextButtonRect;
    public Rect previousButtonRect;
    public Rect skipButtonRect;
    public Texture2D nextButtonText;
    public Texture2D previousButtonText;
    public Texture2D skipButtonText;
    /// <summary>
    /// Resources paths for the speaker portraits. Start overwrites any Inspector values with the
    /// 480x320 or 1024x768 variant before SetDialogs loads from them.
    /// </summary>
    public string spainURL;
    public string englandURL;
    public string richardURL;
    public string pirateURL;
    public string sailorURL;
    private bool firstNextClick;
    /// <summary>
    /// Index into dialogRotator of the newest line on screen. It stays within 0..Count-1 because
    /// Next stops one short of the end and Previous stops at 0.
    /// </summary>
    private int dialogIndex;
    /// <summary>
    /// The active mission's conversation in speaking order, built once by SetDialogs.
    /// </summary>
    private List<DialogRotator> dialogRotator;

    /// <summary>
    /// The resolution branch must finish before SetDialogs runs, because SetDialogs loads portraits
    /// from the URL fields assigned here.
    /// </summary>
    private void Start() {
      myTransform = gameObject.transform;
      dialogRotator = new List<DialogRotator>();
      firstNextClick = false;
      dialogIndex = 0;
      // The small layout is used on an iPhone 3GS, on a third-generation iPod touch, when
      // GlobalClass.androidSD is set, or when unityPreview was already LowRes in the Inspector.
      // Every other case gets the 1024x768 layout.
      if (iPhoneSettings.generation == iPhoneGeneration.iPhone3GS || iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen || GlobalClass.androidSD || unityPreview == UnityPreview.LowRes) {
        unityPreview = UnityPreview.LowRes;
        StyleBuffor = Style480x320;
        spainURL = "Textures/GUI/Dialogs/spain_480x320";
        englandURL = "Textures/GUI/Dialogs/england_480x320";
        richardURL = "Textures/GUI/Dialogs/richard_480x320";
        pirateURL = "Textures/GUI/Dialogs/pirate_480x320";
        sailorURL = "Textures/GUI/Dialogs/sailor_480x320";
        // Rects in this branch are raw screen pixels, since OnGUI applies no scaling matrix in
        // LowRes.
        backgroundText = (Texture2D) Resources.Load("Textures/Main_menu/480x320/Promt_background");
        // The negative width makes this rect span x 26 to 455, next to the bottom panel's 25 to
        // 454, and the portrait is drawn flipped left to right.
        TopDialogRect = new Rect(455, 0, -429, 120);
        BottomDialogRect = new Rect(25, 200, 429, 120);
        TopDialogMessageRect = new Rect(40, 35, 300, 100);
        BottomDialogMessageRect = new Rect(145, 235, 300, 100);
        // Previous, Skip and Next sit left to right at x 100, 200 and 300. They fill the gap
        // between the top panel (ends at y 120) and the bottom panel (starts at y 200).
        nextButtonRect = new Rect(300, 120, 64, 64);
        nextButtonText = (Texture2D) Resources.Load("Textures/GUI/Dialogs/NEXT");
        previousButtonRect = new Rect(100, 120, 64, 64);
        previousButtonText = (Texture2D) Resources.Load("Textures/GUI/Dialogs/PREW");
        skipButtonRect = new Rect(200, 120, 64, 64);
        skipButtonText = (Texture2D) Resources.Load("Textures/GUI/Dialogs/SKIP");
      } else {
        // Rects below are in a 1024x768 design space that OnGUI stretches to the real screen.
        unityPreview = UnityPreview.HighRes;
        StyleBuffor = Style1024x768;
        spainURL = "Textures/GUI/Dialogs/spain_1024x768";
        englandURL = "Textures/GUI/Dialogs/england_1024x768";
        richardURL = "Textures/GUI/Dialogs/richard_1024x768";
        pirateURL = "Textures/GUI/Dialogs/pirate_1024x768";
        sailorURL = "Textures/GUI/Dialogs/sailor_1024x768";
        backgroundText = (Texture2D) Resources.Load("Textures/Main_menu/Promt_background");
        // The negative width again makes the rect cover x 50 to 970 with the portrait mirrored
        // horizontally.
        TopDialogRect = new Rect(970, 10, -920, 256);
        BottomDialogRect = new Rect(40, 510, 920, 256);
        TopDialogMessageRect = new Rect(80, 80, 640, 100);
        BottomDialogMessageRect = new Rect(300, 580, 640, 100);
        // Buttons at y 300 to 428 fall between the top panel (ends at 266) and the bottom panel
        // (starts at 510).
        nextButtonRect = new Rect(650, 300, 128, 128);
        nextButtonText = (Texture2D) Resources.Load("Textures/GUI/Dialogs/NEXT");
        previousButtonRect = new Rect(250, 300, 128, 128);
        previousButtonText = (Texture2D) Resources.Load("Textures/GUI/Dialogs/PREW");
        skipButtonRect = new Rect(450, 300, 128, 128);
        skipButtonText = (Texture2D) Resources.Load("Textures/GUI/Dialogs/SKIP");
      }
      SetDialogs();
    }

    /// <summary>
    /// Builds the conversation for GlobalClass.GameDataAccess.ActiveMissionID (cases 0 to 19) and
    /// shows its first line in the bottom panel. A mission ID with no case leaves dialogRotator
    /// empty and keeps the bottom panel's Inspector values. The first Next press then ends the
    /// dialog, since dialogIndex &lt; Count - 1 becomes 0 &lt; -1.
    /// </summary>
    private void SetDialogs() {
      // The first line is filled into this instance. Each later line is filled into a new
      // DialogRotator assigned just before it.
      DialogRotator dialogLine = new DialogRotator();
      switch (GlobalClass.GameDataAccess.ActiveMissionID) {
        case 0:
          // Each case adds lines in speaking order. As Next reveals them, index 0 goes to the
          // bottom panel, 1 to the top, 2 to the bottom, and so on.
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Three Spanish ships portside!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "They are spanish trade ships sailing in a straight line, protected by a lone pinnace. We canhandle it. Richard! Tell the crew to get ready to fight!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Yes Sir! All hands on deck! Prepare for combat!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 1:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain, i've spotted the survivors floating near the wreckage, next to the island!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "I can see them too. Take us closer, we need to rescue them";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Yes, Sir!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 2:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "What's the matter, officer?";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Our scout spotted three pirate in the bay. Most of their crew must have disembarked in search of food.";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Excellent! Sinking them should not be difficult.";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 3:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain! We have been spotted by the spanish ships!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Easy there boy. Order the crew to set sail,we'll try to lose them among those islands.";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 4:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Richard!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Yes, Captain?";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "I can see enemy ships on the horizon. Order the men to prepare for combat! This convoy has to get through at all cost!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Yes, Sir! All hands on deck!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 5:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain, i have spotted three spanish ships in front of us.";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Excellent, this must be the gunpowder convoz.Officer, order all hands on deck and prepare for battle!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Yes, Sir!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 6:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain, a Spanish frigate is approaching!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Yes, that is definitely Sierra Castello";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "We should proceed carefully. They have superior firepower and their cannons outrange ours.";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "We can only count on our superior manouverability. Get ready, here they come!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 7:
          // Mission 7 opens with the sailor portrait, the only case that loads sailorURL.
          dialogLine.dialogTexture = (Texture2D) Resources.Load(sailorURL);
          dialogLine.message = "Lights on the horizon!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "We are approaching our destination. Boatswain, get the men ready for fight";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Yes, Sir!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 8:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain, a huge spanish frigate has appeared on the horizon!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "That's got to be the Santa Cruz. All hands on deck! Sailors, prepare to fight!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 9:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Richard, tell the men to prepare for the fight, we've got fourspanish ships approaching from starboard.";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Yes, Captain! You've heard the captain, all hands on deck! Prepare for combat!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 10:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain! Pirate ships have been spotted, I think they plan to seize our convoy.";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "We have three pirate ships inbound, two on the portside and one on the starboard side.Order the men to get ready to defend the convoy. We cannot lose too many ships!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 11:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain! I have spotted the english survivors!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Boatswain, have the men ready our cannons, a battle awaits us. We'll have to take care of the spanish shipsbefore we get to the survivors!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 12:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain! We are approaching our desination.";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Excellent! Turn the ship and prepare for broadside!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 13:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain! Robert the Blackbeard's galleon has been spotted!";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Prepare yourselves, men! Remember tha we want Blackbeard  alive, so cease fire as soon as they surrender!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 14:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain, we have spotted four Spanish ships approaching from the north and one vessel closing in from south.";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Protect the Governor's ship at all cost! We cannot lose him!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 15:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain, lots of smoke is coming from the fort. They have taken a beating, but are still holding.";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Hurry up then, we've got to help them before they are completely destroyed!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 16:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain, I've managed to spot one of the spanish cannon emplacements.";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Boatswain, order the crew to load the cannons and prepare for the attack. We must approach the spanish positions while they are reloading and take them down quickly.";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 17:
          // Mission 17 has a single line, so the first Next press ends the dialog (index 0 is
          // already Count - 1).
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "They are approching fast. Load the cannons! All arms ready! Cease fire only when they surrender!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 18:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain, I managed to spot on of the Spanish firing positions.";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Boatswain, order the crew to load the cannons and prepare for the attack. We must approach the spanish positions while they are reloading and take them down quickly.";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
        case 19:
          dialogLine.dialogTexture = (Texture2D) Resources.Load(richardURL);
          dialogLine.message = "Captain, our orders are to rescue english survivors from the wreckage and pursue any remaining spanish ships, shall we proceed?";
          dialogRotator.Add(dialogLine);
          dialogLine = new DialogRotator();
          dialogLine.dialogTexture = (Texture2D) Resources.Load(englandURL);
          dialogLine.message = "Let us go then! We'll cut them off near those islands!";
          dialogRotator.Add(dialogLine);
          BottomDialogText = dialogRotator[0].dialogTexture;
          BottomDialogMessage = dialogRotator[0].message;
          break;
      }
    }

    /// <summary>
    /// Left empty, because the dialog is driven entirely from OnGUI.
    /// </summary>
    private void Update() {
    }

    /// <summary>
    /// OnGUI can run several times per frame. Drawing repeats on each pass, while every state
    /// change happens inside a button branch, which fires once per click.
    /// </summary>
    private void OnGUI() {
      if (unityPreview == UnityPreview.HighRes) {
        // Stretches the 1024x768 design space to the screen, scaling x and y separately. On
        // 2048x1536 both factors are 2, and on 1280x720 they are 1.25 and 0.9375.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1024f, Screen.height / 768f, 1f));
      }
      // Pauses game time while the Gui component on this object is not showing the game GUI.
      // Because this runs on every GUI pass, the pause is set again each time.
      if (!myTransform.GetComponent<Gui>().showGameGUI) {
        Time.timeScale = 0;
      }
      // The backdrop rect is always 1024x768 units, matching the HighRes matrix.
      GUI.DrawTexture(new Rect(0, 0, 1024, 768), backgroundText);
      // The top panel is drawn only after the first Next press.
      if (firstNextClick) {
        GUI.DrawTexture(TopDialogRect, TopDialogText);
        GUI.Label(TopDialogMessageRect, TopDialogMessage, StyleBuffor);
      }
      GUI.DrawTexture(BottomDialogRect, BottomDialogText);
      GUI.Label(BottomDialogMessageRect, BottomDialogMessage, StyleBuffor);
      // Next either advances one line or closes the dialog when it is already on the last line.
      if (GUI.Button(nextButtonRect, nextButtonText, StyleBuffor)) {
        if (!firstNextClick) {
          firstNextClick = true;
        }
        if (dialogIndex < dialogRotator.Count - 1) {
          dialogIndex++;
          // Odd indices (index + 1 is even) go to the top panel and even indices to the bottom, so
          // the two panels alternate speakers.
          if (((dialogIndex + 1) % 2) == 0) {
            TopDialogText = dialogRotator[dialogIndex].dialogTexture;
            TopDialogMessage = dialogRotator[dialogIndex].message;
          }else {
            BottomDialogText = dialogRotator[dialogIndex].dialogTexture;
            BottomDialogMessage = dialogRotator[dialogIndex].message;
          }
        }else {
          // Ending the dialog enables ShipInformation and disables this component, after which
          // Unity stops calling its OnGUI.
          gameObject.GetComponent<ShipInformation>().enabled = true;
          gameObject.GetComponent<Dialogs_GUI>().enabled = false;
        }
      }
      // Previous steps back one line and restores the other panel to the line before it.
      if (GUI.Button(previousButtonRect, previousButtonText, StyleBuffor)) {
        // When pressed on the first line, this only keeps the top panel hidden.
        if (dialogIndex == 0) {
          firstNextClick = false;
        }
        if (dialogIndex > 0) {
          dialogIndex--;
          // The new index's line already shows in its panel, so the other panel goes back to the
          // line before it. On the first line there is none, and the top panel hides.
          if (dialogIndex == 0) {
            firstNextClick = false;
          }else if ((dialogIndex % 2) == 0) {
            TopDialogText = dialogRotator[dialogIndex - 1].dialogTexture;
            TopDialogMessage = dialogRotator[dialogIndex - 1].message;
          }else {
            BottomDialogText = dialogRotator[dialogIndex - 1].dialogTexture;
            BottomDialogMessage = dialogRotator[dialogIndex - 1].message;
          }
        }
      }
      // Skip ends the dialog from any line, the same way Next does after the last line.
      if (GUI.Button(skipButtonRect, skipButtonText, StyleBuffor)) {
        gameObject.GetComponent<ShipInformation>().enabled = true;
        gameObject.GetComponent<Dialogs_GUI>().enabled = false;
      }
    }
}
