using UnityEngine;

/// <summary>
/// Only stores gameLevelID; Start and Update are empty.
/// </summary>
public class LoadingGlobalClass : MonoBehaviour {

    public int gameLevelID;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
