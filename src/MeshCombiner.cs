/*
 * At Start, merges the meshes of this object and every child into one new mesh on this object's
 * MeshFilter, deactivating each source object so that only the merged result shows.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class MeshCombiner : MonoBehaviour {

	// Use this for initialization
	void Start () {
	MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
	CombineInstance[] combine = new CombineInstance[meshFilters.Length];
	
	for(int i =0 ;i< meshFilters.Length;i++)
	{
		combine[i].mesh = meshFilters[i].sharedMesh;
		combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
		meshFilters[i].gameObject.active = false;
		
	}
	
	transform.GetComponent<MeshFilter>().mesh = new Mesh();
	transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
	// GetComponentsInChildren includes this object's own MeshFilter, so the loop deactivated this
	// object as well; this turns it back on.
	transform.gameObject.active =true;
	}
}
