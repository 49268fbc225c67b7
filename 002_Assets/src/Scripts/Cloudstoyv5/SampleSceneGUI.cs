/*
 * Draws an immediate-mode demo panel on every GUI pass. The panel is a grid of small unlabeled
 * buttons, and each one spawns its assigned prefab at a fixed position. A status line at the
 * bottom repeats the tooltip of the hovered button. The buttons carry their names only as tooltip
 * text, so that line is the only way to tell them apart. Every value comes from inspector-assigned
 * fields, and no state is kept between passes.
 */
using System;
using UnityEngine;

[Serializable]
public class SampleSceneGUI : MonoBehaviour
{
 
    /// <summary>
    /// Assigned to GUI.skin at the start of each OnGUI call, so the title, the buttons and the
    /// tooltip line all use it.
    /// </summary>
    public GUISkin mySkin;
    /// <summary>
    /// Prefabs for the buttons, matched by number: the first button spawns effect01, and the
    /// twentieth and last button spawns effect20.
    /// </summary>
    public GameObject effect01;
    public GameObject effect02;
    public GameObject effect03;
    public GameObject effect04;
    public GameObject effect05;
    public GameObject effect06;
    public GameObject effect07;
    public GameObject effect08;
    public GameObject effect09;
    public GameObject effect10;
    public GameObject effect11;
    public GameObject effect12;
    public GameObject effect13;
    public GameObject effect14;
    public GameObject effect15;
    public GameObject effect16;
    public GameObject effect17;
    public GameObject effect18;
    public GameObject effect19;
    public GameObject effect20;
    public GameObject effect21;
    public GameObject effect22;
    public GameObject effect23;
    public GameObject effect24;
    public GameObject effect25;
    public GameObject effect26;
    public GameObject effect27;
    public GameObject effect28;
    public GameObject effect29;
    public GameObject effect30;
    public GameObject effect31;
    public GameObject effect32;
    public GameObject effect33;
    public GameObject effect34;
    public GameObject effect35;
    public GameObject effect36;
    public GameObject effect37;
    public GameObject effect38;
    public GameObject effect39;
    public GameObject effect40;
    public GameObject effect41;
    public GameObject effect42;

    /// <summary>
    /// Unity may call OnGUI several times per frame, for layout, repaint and input events.
    /// GUI.Button returns true only during the event that completes the click, so one click spawns
    /// one instance.
    /// </summary>
    public virtual void OnGUI()
    {
        // Set before any control is drawn, because controls take the skin that is current when
        // they are issued.
        GUI.skin = mySkin;

        GUI.Label(new Rect(70, 10, 300, 20), "FT ExplosionMaster Volume01");

        // Each button is 20x20 and placed on a 30-pixel grid. Row one runs x = 10, 40, …, 190 at y
        // = 40, which makes seven buttons, so the eighth wraps to (10, 70). The button text is
        // empty and the name is passed as the tooltip.
        if (GUI.Button(new Rect(10, 40, 20, 20), new GUIContent("", "AirExplosion01")))
        {
            // The first three effects spawn 3 units above the origin. Quaternion.Euler(0, 0, 0) is
            // the identity rotation.
            Instantiate(effect01, new Vector3(0, 3, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(40, 40, 20, 20), new GUIContent("", "AirExplosion02")))
        {
            Instantiate(effect02, new Vector3(0, 3, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(70, 40, 20, 20), new GUIContent("", "AirExplosion_Smoke01")))
        {
            Instantiate(effect03, new Vector3(0, 3, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(100, 40, 20, 20), new GUIContent("", "Explosion01")))
        {
            // From this button on, every effect spawns at the world origin instead of being
            // raised.
            Instantiate(effect04, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(130, 40, 20, 20), new GUIContent("", "Explosion02")))
        {
            Instantiate(effect05, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(160, 40, 20, 20), new GUIContent("", "Explosion03")))
        {
            Instantiate(effect06, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(190, 40, 20, 20), new GUIContent("", "Explosion04")))
        {
            Instantiate(effect07, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(10, 70, 20, 20), new GUIContent("", "Explosion05")))
        {
            Instantiate(effect08, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(40, 70, 20, 20), new GUIContent("", "Explosion06")))
        {
            Instantiate(effect09, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(70, 70, 20, 20), new GUIContent("", "Explosion07")))
        {
            Instantiate(effect10, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(100, 70, 20, 20), new GUIContent("", "Explosion_Side01")))
        {
            Instantiate(effect11, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(130, 70, 20, 20), new GUIContent("", "Explosion_Side02")))
        {
            Instantiate(effect12, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(160, 70, 20, 20), new GUIContent("", "ExplosionSmoke_Side01")))
        {
            Instantiate(effect13, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(190, 70, 20, 20), new GUIContent("", "Explosion_Smoke01")))
        {
            Instantiate(effect14, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        // The third row has only six buttons, ending at x = 160.
        if (GUI.Button(new Rect(10, 100, 20, 20), new GUIContent("", "Explosion_Smoke02")))
        {
            Instantiate(effect15, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(40, 100, 20, 20), new GUIContent("", "Explosion_Smoke03")))
        {
            Instantiate(effect16, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(70, 100, 20, 20), new GUIContent("", "Explosion_Smoke04")))
        {
            Instantiate(effect17, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(100, 100, 20, 20), new GUIContent("", "Explosion_Smoke05")))
        {
            Instantiate(effect18, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(130, 100, 20, 20), new GUIContent("", "Explosion_Smoke06")))
        {
            Instantiate(effect19, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(160, 100, 20, 20), new GUIContent("", "Explosion_Smoke07")))
        {
            Instantiate(effect20, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }

        // GUI.tooltip holds the tooltip of the hovered control among those already drawn in this
        // pass, so this label has to come after the buttons. Its y is measured from Screen.height,
        // which keeps it 30 pixels above the bottom edge at any window size.
        GUI.Label(new Rect(10, Screen.height - 30, 300, 25), GUI.tooltip);
    }
}
