/*
 * Ties a ship's visual child to its _Ship. On start it finds the ship among up to three ancestors,
 * loads the undamaged, half-damaged and destroyed textures for the ship's type and owning country,
 * and shows the undamaged one. Damage level events then swap the texture, switch on a fire child
 * and throw out decal and explosion debris. The destroyed event plays this object's animation and
 * removes the ship once the clip has run.
 */
using UnityEngine;

public class ChildrenShipOperation : MonoBehaviour {

	private _Ship parentShip;

	/// <summary>
	/// The child named SmallShipFire, hidden at start and shown at half damage; null when no such
	/// child exists.
	/// </summary>
	private Transform smokeAndFireTransform;

	public GameObject destDecal;
	public GameObject explosionElement;
	/// <summary>
	/// Counts of decal objects spawned on half damage and on destruction; zero or less spawns none.
	/// </summary>
	public int DecalsOnHalfDamage;
	public int DecalsOnDestruction;
	public int ExplosionDecalsOnDestruction = 6;

	// Use this for initialization
	void Start () {

		// The ship component may sit on the parent, grandparent or great-grandparent. Each lookup
		// runs only if the previous one found nothing.
		parentShip = transform.parent.GetComponent<_Ship>();

		if(parentShip == null)
			parentShip = transform.parent.parent.GetComponent<_Ship>();

		if(parentShip == null)
			parentShip = transform.parent.parent.parent.GetComponent<_Ship>();

		// Without a ship nothing is subscribed and no texture is set, but the fire child is still
		// hidden below.
		if(parentShip != null)
		{
			parentShip.OnShipDamageLevelChanged += HandleOnShipDamageLevelChanged;
			parentShip.OnShipDestroyed += HandleParentShipOnShipDestroyed;
			
			// Picks the three damage textures by ship type, then by country. A type or country
			// outside these cases leaves the ship's texture fields as they were. The textures are
			// stored on the ship so the damage handler can read them from the event's ship
			// argument.
			switch(parentShip.Type)
			{
			case ShipType.Pinki:
				switch(parentShip.OwningCountry)
				{
				case Country.England:
					// Resources.Load returns null for a missing path, and the as cast yields null
					// for a non-texture asset. A wrong path therefore shows up as a missing
					// texture rather than an error here.
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Pinki/pinki-diffuse-england") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-40-england") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-100-england") as Texture2D;
					break;
				case Country.Spain:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Pinki/pinki-diffuse-spain") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-40-spain") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-100-spain") as Texture2D;
					break;
				case Country.Pirate:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Pinki/pinki-diffuse-pirate") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-40-pirate") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Pinki/pinki-100-pirate") as Texture2D;
					break;
				}
				break;

					
			case ShipType.Holk:
				switch(parentShip.OwningCountry)
				{
				case Country.England:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Holk/holk-diffuse-england") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-40-england") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-100-england") as Texture2D;
					break;
				case Country.Spain:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Holk/holk-diffuse-spain") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-40-spain") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-100-spain") as Texture2D;
					break;
				case Country.Pirate:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Holk/holk-diffuse-pirate") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-40-pirate") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Holk/holk-100-pirate") as Texture2D;
					break;
				}
				break;

			case ShipType.Fregata:
				switch(parentShip.OwningCountry)
				{
				case Country.England:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Fregate/fregata-diffuse-england") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-40-england") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-100-england") as Texture2D;
					break;
				case Country.Spain:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Fregate/fregata-diffuse-spain") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-40-spain") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-100-spain") as Texture2D;
					break;
				case Country.Pirate:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Fregate/fregata-diffuse-pirate") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-40-pirate") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Fregate/fregata-100-pirate") as Texture2D;
					break;
				}
				break;

			case ShipType.ShipOfTheLine:
				switch(parentShip.OwningCountry)
				{
				case Country.England:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-england") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-england-40") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-england-100") as Texture2D;
					break;
				case Country.Spain:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-spain") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-spain-40") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-spain-100") as Texture2D;
					break;
				case Country.Pirate:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-pirate") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-pirate-40") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-pirate-100") as Texture2D;
					break;
				}
				break;
			
			case ShipType.Galeon:
				switch(parentShip.OwningCountry)
				{
				case Country.England:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Galeon/galeon-diffuse-england") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-40-england") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-100-england") as Texture2D;
					break;
				case Country.Spain:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Galeon/galeon-diffuse-spain") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-40-spain") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-100-spain") as Texture2D;
					break;
				case Country.Pirate:
					parentShip.NoDamageTex 		= Resources.Load("Textures/Ships/Galeon/galeon-diffuse-pirate") as Texture2D;
					parentShip.HalfDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-40-pirate") as Texture2D;
					parentShip.FullDamageTex 	= Resources.Load("Textures/Ships/Galeon/galeon-100-pirate") as Texture2D;
					break;
				}
				break;
			}
			
			// Shows the undamaged look at start; later changes come only from damage level events.
			renderer.material.mainTexture = parentShip.NoDamageTex;
		}

		smokeAndFireTransform = gameObject.transform.Find("SmallShipFire");
		if(smokeAndFireTransform != null)
		{
			// Fire starts hidden so it appears only once half damage is reached.
			smokeAndFireTransform.gameObject.SetActiveRecursively(false);
		}
	}

	private void HandleParentShipOnShipDestroyed (_Ship s)
	{
		animation.Play();
		// The sinking clip ends by removing the wreck.
		Invoke("shipDestryed", animation.clip.length);
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the delayed removal without a compile
	/// error.
	/// </summary>
	public void shipDestryed()
	{
		// Removes the ship's game object through its myTransform reference.
		Destroy(parentShip.myTransform.gameObject);
	}


	//Handlers

	private void HandleOnShipDamageLevelChanged(_Ship s, DamageLevel level)
	{
		// NoDamage only restores the undamaged texture; it does not hide the fire child or remove
		// spawned debris.
		switch(level)
		{
		case DamageLevel.NoDamage:
			renderer.material.mainTexture = s.NoDamageTex;
			break;
		// Half damage swaps the texture, reveals the fire child if present and throws
		// DecalsOnHalfDamage pieces of debris.
		case DamageLevel.HalfDamage:
			renderer.material.mainTexture = s.HalfDamageTex;

			
			if(smokeAndFireTransform!= null)
			{
				smokeAndFireTransform.gameObject.SetActiveRecursively(true);
			}

			SpawnDecals(DecalsOnHalfDamage);

			break;
		// Destruction shows the fully damaged texture and spawns decal debris plus
		// ExplosionDecalsOnDestruction explosion pieces. Removal of the ship itself goes through
		// the destroyed event instead.
		case DamageLevel.Destroyed:
			renderer.material.mainTexture = s.FullDamageTex;

			SpawnDecals(DecalsOnDestruction);
			SpawnShipExplosion(ExplosionDecalsOnDestruction);
			break;
		}
	}

	/// <summary>
	/// Spawns amount copies of explosionElement around the ship, each with a random yaw. Pieces
	/// carrying ExplosionElementFlight get a random launch velocity. A missing prefab or an amount
	/// of zero or less does nothing.
	/// </summary>
	private void SpawnShipExplosion(int amount)
	{
		if(explosionElement == null || amount <= 0)
			return;

		for(int i = 0 ; i < amount ; i++)
		{
			float randRot = Random.Range(0f,360f);

			// Each piece starts 1.5 above the ship's position with a small random sideways and
			// forward offset, turned to the random yaw.
			GameObject go = Instantiate(explosionElement,parentShip.myTransform.position +  new Vector3(Random.Range(0.5f,-0.5f),1.5f,Random.Range(0.7f,0.4f)),  Quaternion.Euler(0,randRot,0)) as GameObject;

			ExplosionElementFlight exp = go.GetComponent<ExplosionElementFlight>();


			// Pieces without the flight component are left as spawned.
			if(exp == null)
				continue;

			exp.Velocity = new Vector3(0, Random.Range(1,1.5f),Random.Range(2f,3f));


		}
	}

	/// <summary>
	/// Throws amount copies of destDecal from half a unit above the ship. Each one that has a
	/// DecalMovement gets a fixed launch velocity.
	/// </summary>
	private void SpawnDecals(int amount)
	{
		if(destDecal == null || amount <= 0)
			return;

		for(int i = 0 ; i < amount ; i++)
		{

			float randRot = Random.Range(30f,150f);

			// Odd indices mirror the angle, so pieces alternate sides. With amount 4, pieces 0 and
			// 2 get a yaw between 30 and 150 degrees, and pieces 1 and 3 get one between -150 and
			// -30.
			if(i % 2 == 1)
			{	
				randRot *= -1;
			}

			GameObject go = Instantiate(destDecal,parentShip.myTransform.position + new Vector3(0,0.5f,0),Quaternion.Euler(new Vector3(0,randRot,0)))as GameObject;
		
			DecalMovement decMove = go.GetComponent<DecalMovement>();

			// Every piece gets the same local velocity; only the yaw set above spreads them.
			if(decMove != null)
			decMove.Velocity = new Vector3(0,0.5f,1.5f);
		}
	}


}
