/*
 * Defines named states used elsewhere: shader presets, camera modes, which zone the wheels
 * touched, damage parts, the map edge that was crossed and the navigation action to take there.
 */
using System;

[Serializable]
public enum PBShaderPresets
{
    /// <summary>
    /// Values are set explicitly because Unity saves enum fields as integers.
    /// </summary>
    None = 0,
    Plane = 1,
    GlassExterior = 2,
    GlassInterior = 3
}

[Serializable]
public enum CameraMode
{
    Chase = 0,
    Manual = 1,
    Cockpit = 2,
    Tower = 3,
    FlyBy = 4
}

[Serializable]
public enum WHEELS_TOUCHED
{
    None = 0,
    PrimaryZone = 1,
    SecondaryZone = 2,
    OutsideAllZones = 3
}

[Serializable]
public enum PhysicsDamageType
{
    LeftWing = 0,
    RightWing = 1,
    Fuselage = 2
}

[Serializable]
public enum MapBoundsTriggeredFrom
{
    Left = 0,
    Right = 1,
    Top = 2,
    Bottom = 3
}

[Serializable]
public enum MapBoundNavigation
{
    WrapLeft = 0,
    WrapRight = 1,
    WrapTop = 2,
    WrapBottom = 3,
    LoadNewLevel = 4
}
