/*
 * On start, loads the save file, or starts and saves a new game when none exists. After two
 * seconds it loads scene index 1.
 */
using UnityEngine;

public class SwitchSplash : MonoBehaviour {

    public float CountdownTime;
    public float CurrentTime;

    private bool started;

	// Use this for initialization
	void Start () 
    {
        CurrentTime = CountdownTime = 2.0f;
        started = true;

        if (GlobalClass.CheckFileExist())
            GlobalClass.LoadGame();
        else
            GlobalClass.StartGame();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (started)
        {
            CurrentTime -= Time.deltaTime;

            // Clearing started makes LoadLevel run only once.
            if (CurrentTime <= 0)
            {
                CurrentTime = 0;
                started = false;
                Application.LoadLevel(1);               
            }
        }
	}
}
