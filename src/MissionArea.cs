/*
 * At Start, takes this object's position as the center and places four boundary transforms around
 * it, one on each side along X and Z at distance size, each 10 units tall and scaled to span the
 * full 2 × size edge.
 */
using UnityEngine;

public class MissionArea : MonoBehaviour {
    public Transform area_X;
    public Transform area_NX;
    public Transform area_Z;
    public Transform areay_NZ;

    public Vector3 center { get; set; }
    public float size;
    // Use this for initialization
    void Start() {
        center = transform.position;
        CreateBounds();
    }
    // Update is called once per frame
    void Update() {
    }

    private void HandleSceneManagerOnMissionSet(Missions m) {
    }

    /// <summary>
    /// Example: with size 50 and center (0,0,0), area_X goes to (50,0,0) with scale (1,10,100) and
    /// areay_NZ goes to (0,0,-50) with scale (100,10,1).
    /// </summary>
    void CreateBounds() {
        area_X.transform.position = new Vector3(center.x + size, center.y, center.z);
        area_X.localScale = new Vector3(1, 10, size * 2);
        area_NX.transform.position = new Vector3(center.x - size, center.y, center.z);
        area_NX.localScale = new Vector3(1, 10, size * 2);

        area_Z.transform.position = new Vector3(center.x, center.y, center.z + size);
        area_Z.localScale = new Vector3(size * 2, 10, 1);
        areay_NZ.transform.position = new Vector3(center.x, center.y, center.z - size);
        areay_NZ.localScale = new Vector3(size * 2, 10, 1);
    }
}
