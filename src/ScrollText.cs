/*
 * Shows a text texture chosen for the active mission or, for a new game, an intro, and lets the
 * player scroll it or go on. Start picks the texture from inspector-assigned fields by the saved
 * game state, places and enlarges the text object and puts the texture on it. Update reads the
 * first touch each frame and casts a ray from the assigned camera. By the name of the hit collider
 * it either loads the next scene or moves the text up or down with the drag. Both methods read
 * GlobalClass.GameDataAccess.isNewGame, so the scene loaded matches the text shown.
 */
using UnityEngine;

public class ScrollText : MonoBehaviour
{

    /// <summary>
    /// Moved by drags in Update; this is a separate reference from TextGameObject, which is the
    /// object that gets the texture in Start.
    /// </summary>
    public Transform textTexture;
    /// <summary>
    /// Vertical movement of the touch since the last frame, in screen pixels.
    /// </summary>
    private float deltaPosition;
    /// <summary>
    /// Only y is set and used, as the scroll step in world units.
    /// </summary>
    private Vector3 movePosition;
    /// <summary>
    /// Must be assigned in the inspector; Update builds its touch rays from it.
    /// </summary>
    public Camera camera;
    public Transform TextGameObject;
    private int missionNumber;

    /// <summary>
    /// One texture per mission case in Start, 1 to 20.
    /// </summary>
    public Texture2D missionITex, missionIITex, missionIIITex, missionIVTex, missionVTex, missionVITex, missionVIITex;
    public Texture2D missionVIIITex, missionIXTex, missionXTex, missionXITex, missionXIITex, missionXIIITex, missionXIVTex;
    public Texture2D missionXVTex, missionXVITex, missionXVIITex, missionXVIIITex, missionXIXTex, missionXXTex;
    public Texture2D missionIntroTex;

    /// <summary>
    /// Stays null when no case matches, and is then applied as null in Start.
    /// </summary>
    private Texture2D mainMissionTex;

    void Start()
    {
        movePosition = Vector3.zero;

        if (!GlobalClass.GameDataAccess.isNewGame)
        {
            missionNumber = GlobalClass.GameDataAccess.ActiveMissionID + 1;
            // ActiveMissionID counts from 0 and these cases count missions from 1. Any other
            // number leaves the text object without a texture and at its scene position and scale.
            switch (missionNumber)
            {
                // Every mission case sets x and z position to 0 and adds 10 and 1 to x and z
                // scale; only the y position and the added y scale, from 4 to 9, differ between
                // cases.
                case 1:
                    mainMissionTex = missionITex;
                    TextGameObject.position = new Vector3(0, -0.69f, 0);
                    // localScale is added to, not set, so a scale of (1, 1, 1) becomes (11, 8, 2).
                    TextGameObject.localScale += new Vector3(10, 7, 1);
                    break;
                case 2:
                    mainMissionTex = missionIITex;
                    TextGameObject.position = new Vector3(0, -0.69f, 0);
                    TextGameObject.localScale += new Vector3(10, 7, 1);
                    break;
                case 3:
                    mainMissionTex = missionIIITex;
                    TextGameObject.position = new Vector3(0, -0.606f, 0);
                    TextGameObject.localScale += new Vector3(10, 7, 1);
                    break;
                case 4:
                    mainMissionTex = missionIVTex;
                    TextGameObject.position = new Vector3(0, -0.644f, 0);
                    TextGameObject.localScale += new Vector3(10, 7, 1);
                    break;
                case 5:
                    mainMissionTex = missionVTex;
                    TextGameObject.position = new Vector3(0, -0.68f, 0);
                    TextGameObject.localScale += new Vector3(10, 7, 1);
                    break;
                case 6:
                    mainMissionTex = missionVITex;
                    TextGameObject.position = new Vector3(0, -0.68f, 0);
                    TextGameObject.localScale += new Vector3(10, 7, 1);
                    break;
                case 7:
                    mainMissionTex = missionVIITex;
                    TextGameObject.position = new Vector3(0, -1.59f, 0);
                    TextGameObject.localScale += new Vector3(10, 9, 1);
                    break;
                case 8:
                    mainMissionTex = missionVIIITex;
                    TextGameObject.position = new Vector3(0, -0.53f, 0);
                    TextGameObject.localScale += new Vector3(10, 7, 1);
                    break;
                case 9:
                    mainMissionTex = missionIXTex;
                    TextGameObject.position = new Vector3(0, 0.22f, 0);
                    TextGameObject.localScale += new Vector3(10, 5, 1);
                    break;
                case 10:
                    mainMissionTex = missionXTex;
                    TextGameObject.position = new Vector3(0, 0.303f, 0);
                    TextGameObject.localScale += new Vector3(10, 5, 1);
                    break;
                case 11:
                    mainMissionTex = missionXITex;
                    TextGameObject.position = new Vector3(0, -0.56f, 0);
                    TextGameObject.localScale += new Vector3(10, 7, 1);
                    break;
                case 12:
                    mainMissionTex = missionXIITex;
                    TextGameObject.position = new Vector3(0, -0.56f, 0);
                    TextGameObject.localScale += new Vector3(10, 7, 1);
                    break;
                case 13:
                    mainMissionTex = missionXIIITex;
                    TextGameObject.position = new Vector3(0, -0.606f, 0);
                    TextGameObject.localScale += new Vector3(10, 7, 1);
                    break;
                case 14:
                    mainMissionTex = missionXIVTex;
                    TextGameObject.position = new Vector3(0, -0.11f, 0);
                    TextGameObject.localScale += new Vector3(10, 6, 1);
                    break;
                case 15:
                    mainMissionTex = missionXVTex;
                    TextGameObject.position = new Vector3(0, -0.11f, 0);
                    TextGameObject.localScale += new Vector3(10, 6, 1);
                    break;
                case 16:
                    mainMissionTex = missionXVITex;
                    TextGameObject.position = new Vector3(0, -0.03f, 0);
                    TextGameObject.localScale += new Vector3(10, 6, 1);
                    break;
                case 17:
                    mainMissionTex = missionXVIITex;
                    TextGameObject.position = new Vector3(0, -0.37f, 0);
                    TextGameObject.localScale += new Vector3(10, 6, 1);
                    break;
                case 18:
                    mainMissionTex = missionXVIIITex;
                    TextGameObject.position = new Vector3(0, -0.03f, 0);
                    TextGameObject.localScale += new Vector3(10, 6, 1);
                    break;
                case 19:
                    mainMissionTex = missionXIXTex;
                    TextGameObject.position = new Vector3(0, 0.093f, 0);
                    TextGameObject.localScale += new Vector3(10, 4, 1);
                    break;
                case 20:
                    mainMissionTex = missionXXTex;
                    TextGameObject.position = new Vector3(0, -0.64f, 0);
                    TextGameObject.localScale += new Vector3(10, 7, 1);
                    break;


            }
        }
        else
        {
            // A new game shows the intro texture, placed far lower at y -11.49 and given the
            // largest y scale addition, 29.
            mainMissionTex = missionIntroTex;
            TextGameObject.position = new Vector3(0, -11.49f, 0);
            TextGameObject.localScale += new Vector3(10, 29, 1);
        }

        // Applied through renderer.material, which gives TextGameObject its own material instance.
        TextGameObject.renderer.material.mainTexture = mainMissionTex;

    }

    void Update()
    {
        // Only the first touch is read; other fingers are ignored.
        if (Input.touches.Length > 0)
        {
            Touch touch = Input.GetTouch(0);
            Ray touchRay = camera.ScreenPointToRay(touch.position);
            RaycastHit hit;

            // The ray hits only objects with colliders, and only the nearest hit is checked.
            if (Physics.Raycast(touchRay, out hit))
            {
                // A touch on this collider loads a scene in any touch phase, including the frame
                // the touch begins.
                if (hit.collider.name == "Start Game")
                {
                    // Build index 2 is loaded for a new game and 5 otherwise, matching the intro
                    // or mission branch taken in Start.
                    if (GlobalClass.GameDataAccess.isNewGame)
                        Application.LoadLevel(2);
                    else
                        Application.LoadLevel(5);
                }

                if (hit.collider.name == "TextTexture")
                {
                    // Only touches in the Moved phase scroll, so a resting finger does nothing.
                    if (touch.phase == TouchPhase.Moved)
                    {
                        deltaPosition = touch.deltaPosition.y;
                        // Dividing by 30 turns pixels into world units: a 60 pixel upward drag
                        // gives 2, and the text rises by 2.
                        movePosition.y = deltaPosition / 30;
                        // Only y changes; x and z are copied back, and this code sets no bound on
                        // how far the text goes.
                        textTexture.position = new Vector3(textTexture.position.x, textTexture.position.y + movePosition.y, textTexture.position.z);
                    }

                }
            }
        }

    }
}
