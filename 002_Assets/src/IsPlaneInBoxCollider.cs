/*
 * Marks a box zone and records in planeColliding whether any collider is inside it. At start it
 * hides the zone's renderer and makes its collider a trigger.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(BoxCollider))]
public class IsPlaneInBoxCollider : MonoBehaviour
{
    public Transform plane;

    public bool planeColliding;

    public virtual void Start()
    {
        // plane is only replaced when PlaneBody.com exists; otherwise any Inspector value stays.
        if (PlaneBody.com != null)
            plane = PlaneBody.com.transform;
        if (GetComponent(typeof(Renderer)) != null)
            ((Renderer)GetComponent(typeof(Renderer))).enabled = false;
        gameObject.layer = 27;
        // Without isTrigger the box would block bodies physically and the OnTrigger callbacks
        // would not fire.
        if (GetComponent(typeof(BoxCollider)) != null)
            ((Collider)GetComponent(typeof(BoxCollider))).isTrigger = true;
    }

    public virtual void OnTriggerEnter()
    {
        planeColliding = true;
        Debug
            .Log(
                RuntimeServices
                    .op_Addition("Collding in zone: ", gameObject.name)
            );
    }

    public virtual void OnTriggerStay()
    {
        planeColliding = true;
    }

    public virtual void OnTriggerExit()
    {
        // Any one collider leaving clears the flag, even if others remain; OnTriggerStay sets it
        // again on their next physics step.
        planeColliding = false;
    }
}
