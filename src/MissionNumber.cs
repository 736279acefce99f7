/*
 * Draws this object's mission number as a GUI label over its on-screen position once the
 * MissionData on the same object reports COMPLETED. Start picks a high- or low-resolution label
 * style from the device generation, Android flags or a preset unityPreview, and finds the main
 * camera. OnGUI then projects the transform into GUI space every GUI pass.
 */
using UnityEngine;

public class MissionNumber : MonoBehaviour
{
   public UnityPreview unityPreview;
   public int missionNumber;
   public GUIStyle StyleBuffor;
   public GUIStyle StyleHD;
   public GUIStyle StyleSD;
   public Rect numberPosition;
   public Camera camera;
   public Vector3 obj;
   public Vector2 guiPosition;

   void Start()
   {
      // If neither branch matches, unityPreview stays unchanged and StyleBuffor keeps its
      // inspector value.
      if(iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || iPhoneSettings.generation == iPhoneGeneration.iPad2Gen || iPhoneSettings.generation == iPhoneGeneration.iPhone4 || iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen || GlobalClass.androidHD || iPhoneSettings.generation == iPhoneGeneration.iPad3Gen || unityPreview == UnityPreview.HighRes)
      {
         unityPreview = UnityPreview.HighRes;
         StyleBuffor = StyleHD;
      }
      else if(iPhoneSettings.generation == iPhoneGeneration.iPhone3GS || iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen || GlobalClass.androidSD || unityPreview == UnityPreview.LowRes)
      {
         unityPreview = UnityPreview.LowRes;
         StyleBuffor = StyleSD;
      }
      camera = GameObject.Find("Main Camera").camera;
   }

   void Update()
   {
   }

   void OnGUI()
   {
      if(gameObject.GetComponent<MissionData>().missionStatus == MissionStatus.COMPLETED)
      {
         if(iPhoneSettings.generation != iPhoneGeneration.iPhone3GS && iPhoneSettings.generation != iPhoneGeneration.iPodTouch3Gen && unityPreview != UnityPreview.LowRes)
         {
            // Scales GUI drawing from a 1024x768 layout, so on a 2048x1536 screen the label and
            // its offsets double.
            GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 1024f, Screen.height / 768f, 1f));
         }
         
         obj = camera.WorldToScreenPoint(transform.position);
         // Screen points count y from the bottom and GUI from the top, so on a 768-high screen
         // y=100 becomes 668.
         obj.y = Screen.height - obj.y;
         guiPosition = GUIUtility.ScreenToGUIPoint(new Vector2(obj.x, obj.y));
         
         if(unityPreview == UnityPreview.HighRes)
         {
            // Centers a 50x50 label on the object; the low-res branch sits 2 units higher.
            numberPosition = new Rect(guiPosition.x - 25f, guiPosition.y - 20f, 50f, 50f);
         }
         else
         {
            numberPosition = new Rect(guiPosition.x - 25f, guiPosition.y - 22f, 50f, 50f);
         }
         
         GUI.Label(numberPosition, missionNumber.ToString(), StyleBuffor); 
      }
   }
}
