/*
 * Fits a 1024x768 GUI layout uniformly onto the screen and centers it, leaving bars on the spare
 * axis. BeginGUI pushes the current GUI.matrix before multiplying in the fit, so each call needs a
 * matching EndGUI, which pops that matrix back.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUISizer {
    private static float WIDTH = 1024f;
    private static float HEIGHT = 768f;
    private static List<Matrix4x4> stack = new List<Matrix4x4>();

    public static void BeginGUI() {
      stack.Add(GUI.matrix);
      var matrix = new Matrix4x4();
      float screenWidth = Screen.width;
      float screenHeight = Screen.height;
      var screenAspect = screenWidth / screenHeight;
      var scale = 1f;
      var offset = Vector3.zero;
      if (screenAspect < WIDTH / HEIGHT) {
        scale = Screen.width / WIDTH;
        offset.y += (Screen.height - (HEIGHT * scale)) * 0.5f;
      } else {
        // Example: 1280x720 is wider than 4:3, so the scale is 720/768 = 0.9375 and the x offset
        // is (1280 - 960) / 2 = 160.
        scale = Screen.height / HEIGHT;
        offset.x += (Screen.width - (WIDTH * scale)) * 0.5f;
      }
      matrix.SetTRS(offset, Quaternion.identity, Vector3.one * scale);
      GUI.matrix *= matrix;
    }

    public static void EndGUI() {
      GUI.matrix = stack[stack.Count - 1];
      stack.RemoveAt(stack.Count - 1);
    }
}
