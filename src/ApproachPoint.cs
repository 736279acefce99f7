using UnityEngine;

/// <summary>
/// Looked up by AI.Start and never called: an empty component.
/// </summary>
public class ApproachPoint : MonoBehaviour {
}
