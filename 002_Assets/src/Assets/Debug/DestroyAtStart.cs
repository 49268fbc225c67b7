/*
 * Destroys its own GameObject as soon as it wakes.
 */
using UnityEngine;
using System;

[Serializable]
public class DestroyAtStart : MonoBehaviour
{

    public virtual void Awake()
    {
        Destroy(gameObject);
    }
}
