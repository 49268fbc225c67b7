/*
 * Measures the plane model's rendered size in its own unrotated frame and derives a forward point,
 * a bottom center and an offset from it. This runs on Awake and again after each level load, and a
 * static field points to the latest instance. A separate small component only holds an inspector
 * layout flag.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class FlightUnlimitedInspectorTools : MonoBehaviour
{
    public bool displayTwoRows = true;
}


[Serializable]
public class FlightUnlimitedPlaneSizeTools : MonoBehaviour
{
    [NonSerialized]
    public static FlightUnlimitedPlaneSizeTools com;
    public Bounds newBounds = new Bounds();
    public Vector3 boundsForwadPoint = Vector3.zero;
    public Vector3 bottomCenter = Vector3.zero;
    public Vector3 offset = Vector3.zero;

    public virtual void Awake()
    {
        com = this;
        CalculateBoundsAndOffsets();
    }

    public virtual void OnLevelWasLoaded()
    {
        CalculateBoundsAndOffsets();
    }

    public virtual void CalculateBoundsAndOffsets()
    {
        Vector3 localPos = transform.position;
        Quaternion localRot = transform.rotation;
        // At the origin with no rotation, the children's world bounds equal bounds in this
        // object's own axes. Both exits restore the saved pose.
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        Component[] renderers = gameObject.GetComponentsInChildren(typeof(Renderer));
        if (Extensions.get_length(renderers) == 0)
        {
            transform.position = localPos;
            transform.rotation = localRot;
            return;
        }
        // A default Bounds sits at the origin with zero size, so the pivot always lies inside the
        // result.
        newBounds = new Bounds();
        {
            int j = 0;
            for(int rendererCount = renderers.Length; j < rendererCount; j++)
                if (((Renderer)renderers[j]) != GetComponent<Renderer>() && gameObject.activeSelf)
                    if(((Renderer)renderers[j]).gameObject.layer == 8 || ((Renderer)renderers[j]).gameObject.layer == 13)
                        newBounds.Encapsulate(((Renderer)renderers[j]).bounds);
        }
        boundsForwadPoint = (newBounds.center + new Vector3(0, 0, newBounds.extents.z));
        bottomCenter = (newBounds.center - new Vector3(0, newBounds.extents.y, 0.0f));
        // With the object at the origin, this equals minus bottomCenter. For example, center
        // (0,1,0) and extents (1,0.5,2) give bottomCenter (0,0.5,0), offset (0,-0.5,0) and forward
        // point (0,1,2).
        offset = (transform.position - bottomCenter);
        transform.position = localPos;
        transform.rotation = localRot;
    }
}
