using UnityEngine;

/**
 * A custom primary accelerometer input for mobile devices, which provides optional smoothing, deadzone coverage, and higher precision. Use this when you want smoother
 * control than with the basic Horizontal and Vertical axes.
 * The tilt of the device steers the player's ship.
 */
public class Accelerometer : MonoBehaviour {
	public float SmoothingAmount = 1;	//If smoothing is enabled, the higher the value, the smoother the movement will be
	public float AccelerationMultiplier;
	public bool UseSmoothing;
	public bool UseHighPrecision;
	public bool UseDeadZone = true;
	public float DeadZoneRange = 0.1f;
	private float lastInputY;
	
	private AccLowPassFilter smoothingFilter;
	private AccPrecisionReader precisionReader;

	private _Ship controlledShip;

	//Invoked on awake
	void Awake()
	{
		// USE Android controlls
		if(Application.platform == RuntimePlatform.Android)
		{
			AccelerationMultiplier = 2;
		}
		else
		{
			AccelerationMultiplier =10;
		}

		lastInputY = 0;

		SceneManager.OnPlayerShipSet += HandleSceneManagerOnPlayerShipSet;
		SceneManager.OnPlayerShipReset += HandleSceneManagerOnPlayerShipReset;

		//Construct smoothing intrastructure if required
		if(UseSmoothing) {
			smoothingFilter = new AccLowPassFilter (SmoothingAmount);
		}

		//Construct high precision accelerometer reader if required
		if(UseHighPrecision) {
			precisionReader = new AccPrecisionReader();
		}
	}

	// Use this for initialization
	void Start () {
	}

	void HandleSceneManagerOnPlayerShipSet(_Ship player)
	{
		controlledShip = player;
	}
	
	void HandleSceneManagerOnPlayerShipReset()
	{
		controlledShip = null;
	}

	void OnDestroy()
	{
		SceneManager.OnPlayerShipSet -= HandleSceneManagerOnPlayerShipSet;
		SceneManager.OnPlayerShipReset -= HandleSceneManagerOnPlayerShipReset;
	}
	
	// Update is called once per frame
	void Update () {

		// No ship means no input is read, so the filter state is not advanced either.
		if(IsControlling)
		{
			Vector3 dir = Vector3.zero;
			
			if (UseHighPrecision)
			{
				dir = precisionReader.GetFrameAcceleration();
			}
			else
			{
				dir = Input.acceleration;
			}
			
			if (UseSmoothing)
			{
				dir = smoothingFilter.LowPassFilter(dir);
			}
			
			if(UseDeadZone)
			{
				// Only the y axis is dead-zoned, with an open range. With 0.1, a reading of 0.05
				// becomes 0, but exactly 0.1 passes through.
				if(dir.y > -DeadZoneRange && dir.y < DeadZoneRange)
				{
					dir.y = 0;
				}
			}

			// Android has different rotation 
			if(Application.platform == RuntimePlatform.Android)
			{
				controlledShip.SetTurnValue(-dir.y * AccelerationMultiplier);
			}
			else
			{
				controlledShip.SetTurnValue(dir.y * AccelerationMultiplier);
			}
		}
	}

	public bool IsControlling
	{
		get
		{
			return controlledShip != null;
		}
	}
}
