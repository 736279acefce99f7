/*
 * Moves a fragment each frame in its local axes, with gravity on y and a linear drag that slows z
 * to no less than zero. It is destroyed once its world height reaches 0 or it enters a water or
 * terrain trigger.
 */
using UnityEngine;

public class ExplosionElementFlight : MonoBehaviour {
    private Transform myTransform;
    public float Gravity = -4f;
    public float AirResistance = 0.1f;
    public Vector3 Velocity = Vector3.zero;

    private void Start() {
      myTransform = gameObject.GetComponent<Transform>();
    }

    private void Update() {
      Velocity.y = Velocity.y + (Gravity * Time.deltaTime);
      // Example: a z speed of 2 with AirResistance 0.1 reaches 0 after 20 seconds.
      Velocity.z = Velocity.z - (Time.deltaTime * AirResistance);
      if (Velocity.z < 0f) {
        Velocity.z = 0f;
      }
      myTransform.Translate(Velocity * Time.deltaTime, Space.Self);
      if (myTransform.position.y <= 0f) {
        Destroy(gameObject);
      }
    }

    private void OnTriggerEnter(Collider c) {
      if (c.gameObject.layer == Layers.WATER || c.gameObject.layer == Layers.TERRAIN) {
        Destroy(gameObject);
      }
    }
}
