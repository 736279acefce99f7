using UnityEngine;

[AddComponentMenu("Waypoints/Waypoint")]
public class Waypoint : MonoBehaviour 
{
    public       int   Index  = 0;
    public       float Range;                       // Max range for reaching waypoint
    
    public		float WaypointDockTime; // Time required to stay at waypoint
    
    public		bool IsCompleted  = false;

    public       bool Loop     = false;
	
	private Timer t = null;
	
	public bool isMissionWaypoint = false;
		

    // Subscribe to whoever will start completion water when a waypoint has been reached
    public event EmptyDelegate OnWaypointCompleted;
    // Subscribe to whoever will collect item on every ping from the timer event
    public event EmptyDelegate OnOneTenthOfTimerPassed;
	
	//In between pings ot the timer what should the time between be? 		
	//helps with spawing and message timers in the event. Default 10
	public float timerPingTime = 10f; 
	
    /// <summary>
    /// Registers with the scene manager so the waypoint can be looked up by others.
    /// </summary>
    void Start()
    {
        SceneManager.SetWaypoint(this);
       
        // If dock time is 0 or negative, then simply mark this waypoint as complete
        if(WaypointDockTime <= 0.0f) IsCompleted = true;
    }

    void Update()
    {
    }
    
    /// <summary>
    /// Reading this the first time on an unfinished waypoint starts the dock timer, so polling the
    /// property begins the countdown.
    /// </summary>
    public bool WaypointCompleted
    {
    	get
    	{
			// Waypoints with no dock time were already completed in Start and never start a timer.
			if(IsCompleted) return true;
			else
			{
				if(t == null)
				{
					StartTimer();
					return false;
				}
				else
					return (IsCompleted);
			}
    	}
    }
	
	/// <summary>
	/// Adds one Timer component per waypoint and reuses it on later calls.
	/// </summary>
	public void StartTimer()
	{
		if(t == null)
		{
			t = gameObject.AddComponent<Timer>();
		}
		
		t.timerPingTime = timerPingTime;
		
		// Each call adds these handlers again, so calling it twice fires every event twice.
		t.OnTimerDone += HandleOnTimerDone;
		t.OnOneTenthTimePassed += HandleOnOneTenthTimePassed;
		// The timer runs for WaypointDockTime seconds and pings every timerPingTime seconds along
		// the way.
		t.Activate(WaypointDockTime);
	}
	
	void HandleOnTimerDone()
	{
		IsCompleted = true;
		
		if(OnWaypointCompleted != null) OnWaypointCompleted();
	}
	
	
	void HandleOnOneTenthTimePassed()
	{
		if(OnOneTenthOfTimerPassed != null) OnOneTenthOfTimerPassed();
	}
	
    // Draw waypoint in the hierarchy	
	void OnDrawGizmos() 
    {
        //Use custom icon, so that we can easily recognize waypoints in the hierarchy.
        Gizmos.DrawIcon(transform.position, "waypoint");
    }
}
