using UnityEngine;

/*
 * Script for time-averaged acceleration. This can be used to achieve higher precision acceleration measurements 
 */
public class AccPrecisionReader {

	private float period = 0;
	private Vector3 frameAcc = Vector3.zero;

	//Gets the average acceleration over the given period of time (between frames)
	public Vector3 GetFrameAcceleration() {
		period = 0.0f;
		frameAcc = Vector3.zero;
		// Each sample is weighted by its own duration, so the result is a time-weighted average
		// rather than a plain mean.
		foreach(AccelerationEvent acc in Input.accelerationEvents) {
			frameAcc += acc.acceleration * acc.deltaTime;
			period += acc.deltaTime;
		}
		// With no events this frame, the zero vector is returned.
		if (period>0)
			frameAcc *= 1.0f/period;
		
		return frameAcc;
	}
}
