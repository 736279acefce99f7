/*
 * Declares two private fields and empty Unity callbacks, so it has no effect.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour 
{
	private float alphaFadeValue;
	private Color materialColor;

	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	void OnGUI()
	{
		
	}
}
