using UnityEngine;

public class PositionRandomizer : MonoBehaviour 
{
    private Transform myTransform;
    private float basePositionX;

    // Use this for initialization
    void Start()
    {
        myTransform = gameObject.GetComponent<Transform>();
        // Only X is fixed at start. Y and Z are read every frame, so other movement on those axes
        // is kept.
        basePositionX = myTransform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        // Moves the object sideways by plus or minus 1 unit around its starting X, with one full
        // swing about every 6.28 seconds.
        float offsetX = Mathf.Sin(Time.time);
        myTransform.position = new Vector3(basePositionX + offsetX, myTransform.position.y, myTransform.position.z);
    }
}
