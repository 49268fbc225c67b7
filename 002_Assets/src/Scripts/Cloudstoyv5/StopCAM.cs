/*
 * Holds a flag, true from construction, and an Animation reference.
 */
using System;
using UnityEngine;

[Serializable]
public class StopCAM : MonoBehaviour
{

    public StopCAM()
    {
        myCheck = true;
    }

    public bool myCheck;
    public Animation camAnim;
}
