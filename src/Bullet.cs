/*
 * Moves a pooled projectile each frame under gravity and drag. Activate places it and sets its
 * velocity and damage, Reset parks it at the origin, and BulletPool listens to the expiry event to
 * take it back.
 */
using UnityEngine;

public delegate void ObjectExpired(Bullet bullet);

public class Bullet : MonoBehaviour {

	public event ObjectExpired OnBulletExpired;

	private Vector3 velocity; //local variable...

	private Transform myTransform;

	private int damage;

	public float Gravity = 2f; 
	public float AirResistance = 0.3f;

	// Use this for initialization
	void Start () {

		myTransform = gameObject.GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {

		//affect speed
		velocity.z -= AirResistance * Time.deltaTime;
		// Drag lowers forward speed and gravity lowers vertical speed, both scaled by frame time.
		velocity.y -= Gravity * Time.deltaTime;

		myTransform.Translate(velocity * Time.deltaTime);
	}

	/// <summary>
	/// Relies on myTransform, which is only assigned in Start.
	/// </summary>
	public void Activate(Vector3 startPosition, Quaternion startRotation, Vector3 initialVelocity, int bulletDamage)
	{
		myTransform.position = startPosition;
		myTransform.rotation = startRotation;
		velocity = initialVelocity ;
		damage = bulletDamage;
	}

	public void Reset()
	{
		myTransform.position = new Vector3(0f,0f,0f);
	}

}
