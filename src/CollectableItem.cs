using UnityEngine;

public class CollectableItem : MonoBehaviour {

	public event ItemCollected OnItemCollected;

	public string Name;

	private Transform myTransform;

	public float WaterLevel = 0.5f;

	public Transform CollectedBy;

	private bool isBeingCollected;

	
	public bool FloatToCollector = true;
	public float FloatSpeed = 2;

	public float CollectionRange = 3f;

	public bool active = true;


	// Use this for initialization
	void Start () {
		
		myTransform = gameObject.GetComponent<Transform>();

		if(CollectedBy == null)
		{
			// This requires SceneManager.PlayerShip to be set before any item starts.
			CollectedBy = SceneManager.PlayerShip.myTransform;
		}

		SceneManager.RegisterCollectableItem(this);
	}
	
	// Update is called once per frame
	void Update () {

		if(!active) return;

		if(CollectedBy != null)
		{
			float distance = Vector3.Distance(myTransform.position, CollectedBy.position);

			// Once in range, the item keeps flying toward the collector even if it later leaves
			// range.
			if(!isBeingCollected)
			{
				//only collect if close enought
				if(distance < CollectionRange)
				{
					isBeingCollected = true;
				}
			}
			else
			{
				Vector3 playerPos = CollectedBy.position;
				// The target is held at height 0.5 so the item skims the surface instead of
				// climbing onto the ship.
				playerPos.y = 0.5f;

				Vector3 flightDirection = playerPos - myTransform.position;
				myTransform.rotation = Quaternion.LookRotation(flightDirection);

				myTransform.Translate(Vector3.forward *FloatSpeed * Time.deltaTime);
			}


			//collect the item when its close enought. as the items move at a fixed speed, they need to be adjusted for this to work...
			if(distance < 1f)
			{

				if(OnItemCollected != null)
				{
					OnItemCollected(Name, CollectedBy);
				}


				// Listeners receive the event before the item is destroyed.
				Destroy(this.gameObject);
			}
		}
	}
}
