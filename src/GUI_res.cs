/*
 * Each frame, sizes a GUITexture to fill the screen, centered, but only at exactly 480x320 or
 * 1024x768. At any other resolution the previous inset is kept.
 */
using UnityEngine;

public class GUI_res : MonoBehaviour 
{
	public GUITexture texture;

	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Screen.width == 480 && Screen.height == 320)
		{
			texture.pixelInset = new Rect(-(Screen.width / 2), -(Screen.height / 2), 480, 320);
		}
		else if(Screen.width == 1024 && Screen.height == 768)
		{
			texture.pixelInset = new Rect(-(Screen.width / 2), -(Screen.height / 2), 1024, 768);
		}
	}
}
