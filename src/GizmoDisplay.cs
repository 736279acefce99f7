/*
 * A MonoBehaviour whose constructor, Start, Update and OnDrawGizmos all do nothing.
 */
using UnityEngine;

public class GizmoDisplay : MonoBehaviour
{
	
    public GizmoDisplay() {}

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	public void OnDrawGizmos()
	{
	}
}
