/*
 * Frees loaded assets that nothing references, once, when this object starts.
 */
using UnityEngine;

public class ResourcesUnloaded : MonoBehaviour {

	void Start () {
        Resources.UnloadUnusedAssets();
	}

	void Update () {
   
	}
}
