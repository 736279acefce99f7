using UnityEngine;

/// <summary>
/// Pairs a dialog image with its message text.
/// </summary>
public class DialogRotator
{
	//=============================================
	// DATA FIELDS
	//=============================================

	// The texture that shows the dialog
	public Texture2D dialogTexture;

	// message associate with this dialog
	public string message;
}
