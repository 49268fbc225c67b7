using System;
using UnityEngine;

// The water animation InputGUI keeps running while the map pauses the game.
[Serializable]
public class FlightUnlimited_AnimateWater : WaterMaterialOffset
{
    public static FlightUnlimited_AnimateWater com;

    public virtual void Awake()
    {
        com = this;
    }
}
