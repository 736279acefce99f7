/*
 * Counts up while running and raises OnTimerDone once current reaches CountdownTime, then resets
 * and stops itself. Activate starts the timer only when it is stopped and raises OnTimerStarted;
 * the overload sets CountdownTime first. While running, OnOneTenthTimePassed fires every
 * CountdownTime / timerPingTime seconds.
 */
using UnityEngine;

/*
 * returns notification after specified time
 * specify time with Activate(float waitingTime)
 * 
 */

public class Timer : MonoBehaviour
{
    // events
    public event EmptyDelegate OnTimerDone;
    public event EmptyDelegate OnTimerStarted;
    public event EmptyDelegate OnOneTenthTimePassed;

    // definition
    public bool stopped = true;
    public float CountdownTime;
    public float timerPingTime = 10.0f; 

    // internal
    public float current;
    public float elapsed;

    // use this for initialization
    void Start()
    {
    }

    // update is called once per frame
    void Update()
    {
        if (stopped == false)
        {
            current += Time.deltaTime;

            if (current >= CountdownTime)
            {
                if (OnTimerDone != null)
                    OnTimerDone();

                current = 0;
                stopped = !stopped;
            }
			
			elapsed += Time.deltaTime;
			
			// Subtracting the interval keeps the overshoot. With CountdownTime 5 and the default
			// 10, the interval is 0.5, and an elapsed value of 0.52 leaves 0.02.
			if (elapsed > CountdownTime / timerPingTime)
			{
				elapsed = elapsed - CountdownTime / timerPingTime;

                if (OnOneTenthTimePassed != null)
                    OnOneTenthTimePassed();
			}
        }
    }

    public void Activate()
    {
        if (stopped)
        {
            stopped = false;

            if (OnTimerStarted != null)
                OnTimerStarted();
        }
    }

    public void Activate(float _time)
    {
        if (stopped)
        {
            CountdownTime = _time;
            stopped = false;

            if (OnTimerStarted != null)
                OnTimerStarted();
        }
    }
}
