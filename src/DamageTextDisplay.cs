/*
 * Shows accumulated damage as floating text above a ship. Each hit adds to a running total, colors
 * the text by remaining health and opens a display window if none is running. Update raises the
 * text toward MaxHeight, turns it to the camera's facing and clears everything once TimeActive has
 * passed.
 */
using UnityEngine;

public class DamageTextDisplay : MonoBehaviour {
	
	private TextMesh textMesh;
	
	private Transform _myTransform;
	private Transform _cameraTransform;
	
	public float Offset = 0.5f;
	public float TimeActive = 4f;
	public float UpwardSpeed = 1f;
	public float MaxHeight = 1f;
	private float offset;
	
	private int currentValue;
	
	private bool showing = false;

	float burstStartTime;
	
	// Use this for initialization
	void Awake () {
		
		textMesh = this.gameObject.GetComponent<TextMesh>();
		
		_myTransform = gameObject.GetComponent<Transform>();
		
		// Assumes the parent holds a _Ship; the hit event is the only way text appears.
		_myTransform.parent.GetComponent<_Ship>().OnShipHit += HandleOnShipHit;
		
		_cameraTransform = Camera.main.GetComponent<Transform>();
	}
	void Start()
	{
		offset = Offset;
		textMesh.text = string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(showing)
		{
			// The window runs from the first hit of a burst; later hits add to the total but do
			// not extend it.
			if(Time.time - burstStartTime > TimeActive)
			{
				currentValue = 0;
				textMesh.text = string.Empty;
				textMesh.renderer.material.color = Color.white;

				offset = Offset;
				showing = false;
			}
			else
			{
				Vector3 newPos = _myTransform.localPosition;
				
				newPos.y = offset;
				
				Quaternion newRot = Quaternion.LookRotation(_cameraTransform.forward);

				_myTransform.localPosition = newPos;
				_myTransform.rotation = newRot;
				

				
				offset += Time.deltaTime * UpwardSpeed;

				if(offset > MaxHeight)
				{
					offset = MaxHeight;
				}
			}
		}
	}
	
	private void HandleOnShipHit(_Ship s, int damage, float remainingHealth, float maxHealth, float healthPercentage, ShipFaction dmgOrigin,_Ship attacker)
	{
		currentValue += damage;
		
		textMesh.text = currentValue.ToString();
		
		// With health at 0.8 the text is green, at 0.5 yellow, and at 0.4 or below red.
		if(healthPercentage > 0.7f)
		{
			textMesh.renderer.material.color = Color.green;
		}
		else if (healthPercentage > 0.4f)
		{
			textMesh.renderer.material.color = Color.yellow;
		}
		else
		{
			textMesh.renderer.material.color = Color.red;
		}
		
		if(!showing)
		{
			showing = true;
			burstStartTime = Time.time;
		}

	}
}
