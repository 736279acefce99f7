/// <summary>
/// Flies a debris piece in its own local space until it falls to world height 0 or hits layer 14 or
/// 15, then destroys it.
/// </summary>
public class ExplosionElementFlight : UnityEngine.MonoBehaviour {
    private UnityEngine.Transform myTransform;
    public float Gravity = -4f;
    public float AirResistance = 0.1f;
    public UnityEngine.Vector3 Velocity = UnityEngine.Vector3.zero;

    private void Start() {
      myTransform = base.gameObject.GetComponent<UnityEngine.Transform>();
    }

    private void Update() {
      Velocity.y = Velocity.y + (Gravity * UnityEngine.Time.deltaTime);
      // Forward speed decays linearly and is clamped at 0, so drag never reverses the piece.
      Velocity.z = Velocity.z - (UnityEngine.Time.deltaTime * AirResistance);
      if (Velocity.z < 0f) {
        Velocity.z = 0f;
      }
      // Movement uses Space.Self, so the velocity axes follow the object's rotation.
      myTransform.Translate(Velocity * UnityEngine.Time.deltaTime, UnityEngine.Space.Self);
      if (myTransform.position.y <= 0f) {
        UnityEngine.Object.Destroy(base.gameObject);
      }
    }

    private void OnTriggerEnter(UnityEngine.Collider c) {
      if (((UnityEngine.Component) c).gameObject.layer == Layers.WATER || ((UnityEngine.Component) c).gameObject.layer == Layers.TERRAIN) {
        UnityEngine.Object.Destroy(base.gameObject);
      }
    }
}
