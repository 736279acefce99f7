using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script brings to life game feature called aggro button. When logic is working,
/// all correctly setuped ships start to chase and attack target.
/// </summary>
[RequireComponent(typeof(_Ship))]
public class GroupAI : MonoBehaviour {
    public float AggroRange = 20.0f;
    public _Ship AggroTarget;
    public List<GroupAI> MyGroup;
    private Transform myTransform;

    private void Start() {
        myTransform = transform;
    }

    private void Update() {
        // With no target or no group there is nothing to trigger, so the component turns itself
        // off instead of checking every frame.
        if (AggroTarget == null || MyGroup == null || MyGroup.Count == 0) {
            this.enabled = false;
            return;
        }

        float dist = Vector3.Distance(AggroTarget.transform.position, myTransform.position);
        // Each member attacks its own AggroTarget, not this one's, and switches itself off, so the
        // group fires once.
        if (dist < AggroRange) {
            foreach (GroupAI ship in MyGroup) {
                if (ship != null)
                    ship.ForceAttack();
            }
            ForceAttack();
        }
    }

    public void ForceAttack() {
        if (AggroTarget != null) {
            gameObject.GetComponent<AI>().RegisterTarget(AggroTarget, false);
        }
        // Disabled even without a target, so an attack is registered at most once per enable.
        this.enabled = false;
    }
}
