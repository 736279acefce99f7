/*
 * Reports when this ship's movement is blocked by another ship or by terrain, judged by where the
 * contact lies relative to the ship's heading. Each collision and trigger callback turns the
 * contact into a bearing in degrees in the ship's local frame. It then raises OnMovementBlocked
 * and sets blocked, raises OnSideCollision, or clears blocked with OnMovementUnblocked. All
 * callbacks share the blocked flag, so an unblock event fires only on a change from blocked. The
 * exit callbacks also clear it, and so does Update once the blocking object has been destroyed.
 */
using UnityEngine;

/// <summary>
/// Receives the contact bearing in degrees, with 0 straight ahead and positive values to the right.
/// </summary>
public delegate void MovementBlocked(float angle);

[AddComponentMenu("Ships/Ship to Ship Collider")]
public class ShipToShipCollider : MonoBehaviour
{
    public event MovementBlocked OnMovementBlocked;
    public event EmptyDelegate OnMovementUnblocked;
    public event MovementBlocked OnSideCollision;

    private _Ship myShip;
    private Transform myTransform;
    private bool blocked;
    /// <summary>
    /// Transform of the last object that blocked movement; Update reads it to notice when that
    /// object no longer exists.
    /// </summary>
    private Transform collisionTransform;

    // Use this for initialization
    void Start()
    {
        myShip = gameObject.GetComponent<_Ship>();
        myTransform = gameObject.GetComponent<Transform>();
    }

    void Update()
    {
        // A destroyed Unity object compares equal to null, so this releases the block once the
        // blocking ship or terrain has been destroyed.
        if (collisionTransform == null && blocked)
        {
            blocked = false;

            if (OnMovementUnblocked != null)
            {
                OnMovementUnblocked();
            }
        }
    }

    void OnCollisionEnter(Collision c)
    {
        if (c.contacts.Length > 0 && c.gameObject.layer == Layers.SHIP || c.gameObject.layer == Layers.TERRAIN)
        {
            // Only the first contact point is used to judge the direction.
            if (c.contacts.Length > 0)
            {
                Vector3 point = c.contacts[0].point;
                float angle = AngleBetweenPoints(myTransform, point);

                if (IsAngleBlocking(angle))
                {
                    collisionTransform = c.gameObject.transform;
                    if (OnMovementBlocked != null)
                    {
                        OnMovementBlocked(angle);
                    }

                    blocked = true;
                }
                else
                {
                    // Contacts outside the front cone either hit the side, which is reported, or
                    // lie behind. In both cases any earlier block is released.
                    if (IsSideCollision(angle))
                    {
                        if (OnSideCollision != null)
                            OnSideCollision(angle);
                    }

                    if (blocked)
                    {
                        blocked = false;

                        if (OnMovementUnblocked != null)
                        {
                            OnMovementUnblocked();
                        }
                    }
                }
            }
        }
    }

    void OnCollisionStay(Collision c)
    {
        if (c.contacts.Length > 0 && (c.gameObject.layer == Layers.SHIP || c.gameObject.layer == Layers.TERRAIN))
        {
            if (c != null && c.gameObject != null)
            {
                float angle = AngleBetweenPoints(myTransform, c.contacts[0].point);
                if (IsAngleBlocking(angle))
                {
                    collisionTransform = c.gameObject.transform;
                    if (OnMovementBlocked != null)
                    {
                        OnMovementBlocked(angle);
                    }

                    blocked = true;
                }
                else
                {
                    if (IsSideCollision(angle))
                    {
                        if (OnSideCollision != null)
                            OnSideCollision(angle);
                    }

                    if (blocked)
                    {
                        blocked = false;

                        if (OnMovementUnblocked != null)
                        {
                            OnMovementUnblocked();
                        }
                    }
                }
            }
            else
            {
                blocked = false;

                if (OnMovementUnblocked != null)
                {
                    OnMovementUnblocked();
                }
            }
        }
    }

    void OnCollisionExit(Collision c)
    {
        if (blocked)
        {
            blocked = false;

            if (OnMovementUnblocked != null)
            {
                OnMovementUnblocked();
            }
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.layer == Layers.SHIP || c.gameObject.layer == Layers.TERRAIN)
        {
            // Triggers give no contact point, so the bearing uses the other object's transform
            // position. Trigger contacts never raise OnSideCollision.
            float angle = AngleBetweenPoints(myTransform, c.gameObject.transform);
            if (IsAngleBlocking(angle))
            {
                collisionTransform = c.gameObject.transform;
                if (OnMovementBlocked != null)
                {
                    OnMovementBlocked(angle);
                }

                blocked = true;
            }
            else
            {
                if (blocked)
                {
                    blocked = false;

                    if (OnMovementUnblocked != null)
                    {
                        OnMovementUnblocked();
                    }
                }
            }
        }
    }

    void OnTriggerStay(Collider c)
    {
        if (c.gameObject.layer == Layers.SHIP || c.gameObject.layer == Layers.TERRAIN)
        {
            float angle = AngleBetweenPoints(myTransform, c.transform);
            if (IsAngleBlocking(angle))
            {
                collisionTransform = c.gameObject.transform;
                if (OnMovementBlocked != null)
                {
                    OnMovementBlocked(angle);
                }

                blocked = true;
            }
            else
            {
                if (blocked)
                {
                    blocked = false;

                    if (OnMovementUnblocked != null)
                    {
                        OnMovementUnblocked();
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (blocked)
        {
            blocked = false;

            if (OnMovementUnblocked != null)
            {
                OnMovementUnblocked();
            }
        }
    }

    /// <summary>
    /// InverseTransformPoint puts the target in this ship's local space, and Atan2(x, z) measures
    /// from local forward: local (0, 0, 1) gives 0, (1, 0, 1) gives 45, and (0, 0, -1) gives 180.
    /// </summary>
    private float AngleBetweenPoints(Transform self, Transform target)
    {
        Vector3 point = self.InverseTransformPoint(target.transform.position);
        return Mathf.Atan2(point.x, point.z) * Mathf.Rad2Deg;
    }

    private float AngleBetweenPoints(Transform self, Vector3 point)
    {
        Vector3 diference = self.InverseTransformPoint(point);
        return Mathf.Atan2(diference.x, diference.z) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// The side band runs from 45 up to but not including 135 on each side, so a bearing of exactly
    /// 45 counts as side and not as blocking.
    /// </summary>
    private bool IsSideCollision(float angle)
    {
        if (angle >= 45 && angle < 135 || angle <= -45 && angle > -135)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The front cone is strictly between -45 and 45 degrees. Anything behind the sides, such as
    /// 150, is neither blocking nor side.
    /// </summary>
    private bool IsAngleBlocking(float angle)
    {
        if (angle < 45 && angle > -45)
        {
            return true;
        }

        return false;
    }
}
