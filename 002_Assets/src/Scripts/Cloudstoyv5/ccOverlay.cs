/*
 * Serializable overlay data with a texture, flags, a countdown and a duration that defaults to 2.
 */
using System;
using UnityEngine;

[Serializable]
public class ccOverlay
{
    public ccOverlay()
    {
        duration = 2f;
    }

    public bool isActive;
    public Texture2D tex;
    public float countdown;
    public float duration;
    public bool flag;
}
