/*
 * Moves a cannonball along its local axes under gravity and drag, keeps an optional shadow below
 * it, and destroys it once it drops below -1.5. Trigger contacts decide its fate: water slows it
 * and hides its fire child, a ship with a _Ship component takes damage chosen by the ball's type,
 * and terrain spawns an explosion and removes it.
 */
using UnityEngine;

public class Cannonball : MonoBehaviour {

	private Transform myTransform;

	public CannonballType Type;

	public int damage;

	public int fireDamage;

	public int fireTicks;

	public float sailDamageTime;

	public Transform waterSplashPrefab;

	public Transform explosion;

	/// <summary>
	/// Gravity is added to vertical speed, so a negative value pulls the ball down. Velocity is in
	/// the ball's local space.
	/// </summary>
	public float Gravity; 
	public Vector3 Velocity;
	public float AirResistance;

	public ShipFaction Origin;

	public _Ship Owner;

	public GameObject childFireObject;

	public Transform Shadow;

	bool underwater;


	// Use this for initialization
	public void Awake () {

		myTransform = gameObject.GetComponent<Transform>();
	}
	
	public void Start () {
	}

	// Update is called once per frame
	public void Update () {
		//affect speed
		Velocity.y += Gravity * Time.deltaTime;

		Velocity.z -= AirResistance * Time.deltaTime;

		// Forward speed is clamped at zero, so drag slows the ball but never sends it backwards.
		if(Velocity.z < 0 )
		{
			Velocity.z = 0;
		}
		
		//Affect position
		myTransform.Translate(Velocity * Time.deltaTime, Space.Self);

		if(Shadow!= null)
		{

			if(!underwater)
			{
				Vector3 shadowPos = myTransform.position;
				// Mirrors the height around 0.25: a ball at y = 2 puts its shadow at y = -1.5.
				shadowPos.y = -(myTransform.position.y - 0.5f);
				
				Shadow.position = shadowPos;
			}
			else 
			{
				Shadow.position = new Vector3(0,-30,0);
			}
		}

		if(myTransform.position.y < - 1.5f)
		{
			Destroy (gameObject);
		}
	}
	
	//Called when cannon ball hits ship/ ocean/ land
	void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.layer == Layers.WATER)
		{
			underwater = true;
			// Halves forward speed on entering water; the ball keeps sinking until Update removes
			// it.
			Velocity.z = Velocity.z/2;
			if(childFireObject!= null)
			childFireObject.SetActiveRecursively(false);
		}
		// if its a ship
		else if(c.gameObject.layer == Layers.SHIP)
		{
			_Ship ship = c.gameObject.GetComponent<_Ship>();
		
			if(ship!= null)
			{
				// Spawn a hit particle 
				Instantiate(explosion, myTransform.position, Quaternion.identity);
				
				// The damage overload is chosen by type. Any other type still spawns the explosion
				// and destroys the ball without damage.
				if(Type == CannonballType.STANDARD)
				{
					ship.ApplyDamage (damage,Origin,Owner);
				}
				else if(Type == CannonballType.CHAIN)
				{
					ship.ApplyDamage (damage,Origin,sailDamageTime,Owner);
				}
				else if(Type == CannonballType.INCEDINARY)
				{
					ship.ApplyDamage (damage,Origin,fireDamage,fireTicks,Owner);
				}
				
				//Destroy cannonball
				Destroy (gameObject);
			}
		//hit land object
		}else if(c.gameObject.layer == Layers.TERRAIN)
		{
			Instantiate(explosion, myTransform.position, Quaternion.identity);

			Destroy (gameObject);
		}
	}

	public void Reset()
	{
		Velocity = new Vector3(0,0,0);
		underwater = false;
	}
}
