using UnityEngine;
/// <summary>
/// Caches its own transform and has a size of 70, which other code may read.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class MissionRoot : MonoBehaviour {
    public Transform myTransform;
    public float size = 70f;
    // Use this for initialization
    void Awake() {
        myTransform = gameObject.GetComponent<Transform>();
    }
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    void OnDrawGizmos() {
    }
}
