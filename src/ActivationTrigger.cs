/*
 * Enables a list of ship components once a watched transform comes within ActivationRange of this
 * object, then destroys the trigger object so that it fires only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivationTrigger : MonoBehaviour {
    public float ActivationRange;
    public Transform ActivatedBy;
    public List<_Ship> ShipsToActivate;

    private Transform myTransform;

    private void Start() {
        myTransform = transform;
    }

    private void Update() {
        if (ActivatedBy == null) return;

        float dist = Vector3.Distance(myTransform.position, ActivatedBy.transform.position);
        if (dist < ActivationRange) {
            if (ShipsToActivate == null || ShipsToActivate.Count == 0) {
                Destroy(gameObject);
            }

            foreach (_Ship _ship in ShipsToActivate) {
                _ship.enabled = true;
            }

            Destroy(gameObject);
        }
    }
}
