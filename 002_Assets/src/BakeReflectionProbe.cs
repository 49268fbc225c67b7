using System;
using UnityEngine;

// The scene's reflection probe, re-baked when the time of day changes.
[Serializable]
public class BakeReflectionProbe : MonoBehaviour
{
    public static BakeReflectionProbe com;
    public ReflectionProbe probe;

    public virtual void Awake()
    {
        com = this;
        if (probe == null)
            probe = GetComponent<ReflectionProbe>();
    }

    public virtual void Bake()
    {
        if (probe != null)
            probe.RenderProbe();
    }
}
