using UnityEngine;

//Linearly interpolates to simulate a low pass filter at a specific time interval (default is the device update interval of 60Hz)
public class AccLowPassFilter {

	private float _lowPassFilterFactor = float.NaN;
	private Vector3 _lowPassValue = Vector3.zero;
	private float _accUpdateInterval = 0.016666668f;
	private float _lowPassKernelWidth = 1.0f;

	//the current kernel width in seconds. The larget this value, the more smoothing will be applied. 
	public float LowPassKernelWidth { 
		get { return _lowPassKernelWidth; }
		set { _lowPassKernelWidth = value; 
			// Kernel width is converted to a per-update blend factor. For example, a width of 1 s
			// gives 0.016666668 / 1 ≈ 0.0167, so each call moves the output about 1.7% of the way
			// toward the input.
			_lowPassFilterFactor = _accUpdateInterval / _lowPassKernelWidth; }
	}

	//Construct a simple low pass filter with the given kernel width in seconds
	public AccLowPassFilter(float lowPassKernelWidthInSeconds) {
		this.LowPassKernelWidth = lowPassKernelWidthInSeconds;
	}
	//Construct a default simple low pass filter with a kernel width of 1 second.
	public AccLowPassFilter() {
		this.LowPassKernelWidth = 1.0f;
	}
	//Smooths the given Vector3 value
	public Vector3 LowPassFilter(Vector3 accelerationInput) {
		// Vector3.Lerp clamps the factor to [0,1], so a width at or below the update interval
		// returns the raw input. The value persists between calls and starts at zero, so early
		// readings ramp up from zero.
		_lowPassValue = Vector3.Lerp (_lowPassValue, accelerationInput, _lowPassFilterFactor);
		return _lowPassValue;
	}
}
