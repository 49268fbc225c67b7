/*
 * Moves weather effect transforms under the main camera at startup, then keeps this object's
 * horizontal position on the plane every frame.
 */
using System;
using UnityEngine;
using Random = System.Random;

[Serializable]
public class UniStormEffectMover : MonoBehaviour {

    private Transform cam;
    public Transform fallLeaves;
    public Transform lightningBugs;
    public Transform lightningPosition;
    public Transform rainMist;
    public Transform rain;
    public Transform rainStraks;
    public Transform snowDust;
    public Transform snow;

    public Transform plane;

    public Transform t;

    // Use this for initialization
    public virtual void Start()
    {

        gameObject.name = "UniStorm FU2K16(Clone)";
        if (Camera.main != null)
            cam = Camera.main.transform;

        // The effects stay unparented when there is no main camera, because cam is then null.
        MoveTransformParent(fallLeaves, cam);
        MoveTransformParent(lightningBugs, cam);
        MoveTransformParent(lightningPosition, cam);
        MoveTransformParent(rainMist, cam);
        MoveTransformParent(rain, cam);
        MoveTransformParent(rainStraks, cam);
        MoveTransformParent(snowDust, cam);
        MoveTransformParent(snow, cam);
        if (PlaneBody.com != null)
            plane = PlaneBody.com.transform;
        t = transform;
    }

    public virtual void MoveTransformParent(Transform objToMove, Transform newParent)
    {
        if (objToMove != null && newParent != null)
        {
            // Assigning a parent keeps the world position, so the old local offset is saved and
            // restored to become an offset from the camera, and the rotation is matched to the
            // camera.
            var lPos = objToMove.localPosition;
            objToMove.parent = newParent;
            objToMove.rotation = newParent.rotation;
            objToMove.localPosition = lPos;
        }
    }

    //fix on the plane now
    public virtual void LateUpdate()
    {
        // Only x and z follow the plane, and y stays where it is. plane must be set, either in the
        // inspector or by the lookup in Start.
        var position = transform.position;
        position.x = plane.position.x;
        transform.position = position;

        position = transform.position;
        position.z = plane.position.z;
        transform.position = position;
    }
}
