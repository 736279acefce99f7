/*
 * Shows an averaged frame rate and gameVersion on the attached GUIText, and disables itself when
 * there is none. Each frame adds timeScale / deltaTime to accum. Every updateInterval seconds it
 * shows the per-frame average, colored red below 10, yellow below 30 and green otherwise, then
 * resets the counters.
 */
using UnityEngine;

public class FPS : MonoBehaviour {
    public float updateInterval = 0.5f;
    private float accum;
    private int frames;
    private float timeleft;
    public string gameVersion;

    private void Start() {
      if (!guiText) {
        enabled = false;
        return;
      }
      timeleft = updateInterval;
    }

    private void Update() {
      timeleft -= Time.deltaTime;
      accum += Time.timeScale / Time.deltaTime;
      frames++;
      if (timeleft <= 0) {
        // Example: 30 frames of deltaTime 1/60 at timeScale 1 sum to 1800, which averages to 60
        // FPS.
        var fps = accum / frames;
        guiText.text = string.Format("{0:F2} FPS ", fps) + " | Ver. " + gameVersion;
        if (fps < 10) {
          guiText.material.color = Color.red;
        } else {
          if (fps < 30) {
            guiText.material.color = Color.yellow;
          } else {
            guiText.material.color = Color.green;
          }
        }
        timeleft = updateInterval;
        accum = 0;
        frames = 0;
      }
    }

    private void OnGUI() {
    }
}
