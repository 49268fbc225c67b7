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
        if (PlaneBody.com != null)
            plane = ((Component)PlaneBody.com).transform;
        if (((Component)this).GetComponent(typeof(Renderer)) != null)
            ((Renderer)((Component)this).GetComponent(typeof(Renderer))).enabled = false;
        ((Component)this).gameObject.layer = 27;
        if (((Component)this).GetComponent(typeof(BoxCollider)) != null)
            ((Collider)((Component)this).GetComponent(typeof(BoxCollider))).isTrigger = true;
    }

    public virtual void OnTriggerEnter()
    {
        planeColliding = true;
        Debug
            .Log(
                RuntimeServices
                    .op_Addition("Collding in zone: ", ((Object)((Component)this).gameObject).name)
            );
    }

    public virtual void OnTriggerStay()
    {
        planeColliding = true;
    }

    public virtual void OnTriggerExit()
    {
        planeColliding = false;
    }
}
