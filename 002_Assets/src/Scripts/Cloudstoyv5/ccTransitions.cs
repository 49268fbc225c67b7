/*
 * Serializable camera-transition settings. The cockpit speeds default to 75, the chase speeds to
 * 15 and endingZoomOut to 5.
 */
using System;

[Serializable]
public class ccTransitions
{
    public ccTransitions()
    {
        cockpitSpeed = 75;
        chaseSpeed = 15;
        changeToCockpitSpeed = 75;
        changeToChaseSpeed = 15;
        endingZoomOut = 5;
    }

    public float cockpitSpeed;
    public float chaseSpeed;
    public float changeToCockpitSpeed;
    public float changeToChaseSpeed;
    public float changing;
    public CameraMode oldCameraMode;
    public float endingZoomOut;
    public bool useHardMotionCam;
}
