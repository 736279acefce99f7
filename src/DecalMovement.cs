/*
 * Drives debris thrown from a ship. It flies and spins until it touches water, then floats and
 * enables its CollectableItem. After TimeToSink it starts sinking, and it destroys itself after a
 * further TimeToDisappear. One OnTimerDone event carries both stages: landing subscribes the float
 * handler, which swaps itself for the destroy handler and restarts the timer.
 */
using UnityEngine;

public delegate void TimerDone();

public class DecalMovement : MonoBehaviour {

	public event TimerDone OnTimerDone;

	public Vector3 Velocity;
	public float Gravity; 
	public float AirResistance;
	public float BarellTurnSpeed = 10f;

	public float TimeToSink = 5f;
	public float TimeToDisappear = 5f;

	private bool stopped;
	private bool sinking;

	private Transform myTransform;
	private Transform childTransform;

	private CollectableItem collectible;

	private float timerValue;

	private bool timerStarted;

	void Awake()
	{
		myTransform = gameObject.GetComponent<Transform>();
		// Requires at least one child; the first child is the part that spins in flight.
		childTransform = myTransform.GetChild(0);
	}

	// Use this for initialization
	void Start () {
		collectible = gameObject.GetComponent<CollectableItem>();
		if(collectible != null)
		{
			// Collection stays off in flight and is switched on when the object lands in water.
			collectible.active = false;
		}

	}
	
	// Update is called once per frame
	void Update () {

		if(!stopped)
		{
			Velocity.y += Gravity * Time.deltaTime;

			Velocity.z -= AirResistance * Time.deltaTime;
			
			if(Velocity.z < 0 )
			{
				Velocity.z = 0;
			}
			
			//Affect position
			myTransform.Translate(Velocity * Time.deltaTime, Space.Self);
			childTransform.RotateAroundLocal(childTransform.right, BarellTurnSpeed * Time.deltaTime);


		}

		// sinking timer
		if(timerStarted)
		{
			timerValue += Time.deltaTime;

			if(!sinking)
			{
				if(timerValue >= TimeToSink)
				{
					if(OnTimerDone!= null)
						OnTimerDone();
				}
			}
			else
			{
				if(timerValue >= TimeToDisappear)
				{
					if(OnTimerDone!= null)
					{
						OnTimerDone();
					}
				}
			}
		}

		if(sinking)
		{
			// Sinking uses an eighth of Gravity and moves in world space, starting from the
			// velocity zeroed on landing.
			Velocity.y += Gravity /8 * Time.deltaTime;
			
			//Affect position
			myTransform.Translate(Velocity * Time.deltaTime, Space.World);
		}



	}


	void OnTriggerEnter(Collider c)
	{
		// Only the first water contact counts; later triggers while floating or sinking are
		// ignored.
		if(!sinking && !stopped)
		{
			// hit water
			if(c.gameObject.layer == Layers.WATER)
			{
				stopped = true;
				Velocity = Vector3.zero;
				OnTimerDone += HandleOnTimerDone;

				timerStarted = true;
				timerValue = 0;

				if(collectible != null)
				{
					collectible.active = true;
				}
			}
		}
	}

	void HandleOnTimerDone ()
	{
		sinking = true;

		// Swapping handlers makes the next timer completion destroy the object instead of
		// restarting the sink stage.
		OnTimerDone -= HandleOnTimerDone;
		OnTimerDone += HandleOnSinkingTimerDone;
		timerStarted = true;
		timerValue = 0;
	}

	void HandleOnSinkingTimerDone ()
	{
		Destroy(this.gameObject);
	}
}
