/*
 * Serializable container for touch input: the zone, sensitivities, deltas and pinch distances.
 */
using System;
using UnityEngine;

[Serializable]
public class ccTouches
{
    public ccTouches()
    {
        // Each sensitivity is written as a base factor times 25, giving 12.5 horizontally and 3.5
        // vertically.
        xSensitivity = 0.5f * 25f;
        ySensitivity = 0.14f * 25f;
        pinchSpeed = 10;
    }

    public int count;
    public float hasTouched;
    public Rect touchZone;
    public float xSensitivity;
    public float ySensitivity;
    public Vector2 touchDeltaPosition;
    public Vector2 curDist;
    public Vector2 prevDist;
    public float touchDelta;
    public float pinchSpeed;
}
