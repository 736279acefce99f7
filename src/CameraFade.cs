using UnityEngine;

/// <summary>
/// Full-screen fade on the mission camera: StartFade fades an overlay from clear to the given
/// colour over the given seconds (WinEffect fades to black before the next level loads).
/// </summary>
public class CameraFade : MonoBehaviour {

	public Texture2D fadeTexture;
	public Color currentColor = new Color(0, 0, 0, 0);

	Color targetColor;
	float fadeDuration;
	float fadeTime;
	bool fading;

	public void StartFade(Color newColor, float seconds)
	{
		targetColor = newColor;
		fadeDuration = seconds;
		fadeTime = 0;
		currentColor = new Color(newColor.r, newColor.g, newColor.b, 0);
		fading = true;
	}

	void Update()
	{
		if (!fading)
			return;
		fadeTime += Time.deltaTime;
		currentColor = Color.Lerp(new Color(targetColor.r, targetColor.g, targetColor.b, 0), targetColor, fadeDuration > 0 ? fadeTime / fadeDuration : 1);
		if (fadeTime >= fadeDuration)
			fading = false;
	}

	void OnGUI()
	{
		if (currentColor.a <= 0)
			return;
		GUI.depth = -1000;
		GUI.color = currentColor;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
	}
}
