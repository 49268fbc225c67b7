/*
 * Serializable bundle of camera-related transforms and settings. The constructor sets both
 * field-of-view values to 60 and the fly-by reset distance to 100.
 */
using System;
using UnityEngine;

[Serializable]
public class ccTargets
{
    public ccTargets()
    {
        manualCameraFOV = 60;
        towerCameraFOV = 60;
        flyByResetAtDistance = 100;
    }

    public PlaneBody thePlaneBody;
    public Transform target;
    public Transform pivot;
    public Transform chaseOrigin;
    public Transform chaseManual;
    public Transform cockpit;
    public Transform planeMiddle;
    public Transform cockpitFollow;
    public float manualCameraFOV;
    public float towerCameraFOV;
    public Transform flyByCamera;
    /// <summary>
    /// Starts at 0, because the constructor sets only the reset threshold below.
    /// </summary>
    public float flyByCurrentDistance;
    public float flyByResetAtDistance;
}
