/*
 * Converts the airplane's rigidbody speed into simulated KPH and MPH each physics step and can
 * show both as on-screen labels.
 */
using UnityEngine;

using System;

[Serializable]
public class DebugEngineSpeed : MonoBehaviour {

    public PlaneBody pb;

    public float deltaTime;

    public float simulatedMPH;
    public float simulatedKPH;

    public float scaleModel3D = 0.3f;
    public float speedOffsetScale = 60;

    public bool doGUI;

    private GUIStyle skinStyle;
    private string hSpace = "               ";

    // Use this for initialization
    public virtual void Start() {

        if(GameObject.Find("AIRPLANE") != null &&
            (PlaneBody)GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody)) != null)
            pb = (PlaneBody)GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody));

        skinStyle = new GUIStyle();
        skinStyle.fontSize = 16;
    }

    public virtual void FixedUpdate() {

        // Holds the reciprocal of the smoothed frame time, so a frame time of 0.02 seconds reads
        // as 50.
        deltaTime = 1/Time.smoothDeltaTime;

        // pb must be set, either in the inspector or by the AIRPLANE lookup. The two scale factors
        // multiply to 18, so 10 units per second reads as 180 KPH, about 111.8 MPH.
        simulatedKPH = pb.GetComponent<Rigidbody>().velocity.magnitude * scaleModel3D * speedOffsetScale;
        simulatedMPH = simulatedKPH * 0.621371f;
    }

    public virtual void OnGUI() {

        if(doGUI) {
            // Pushes the labels 100 pixels down.
            GUILayout.Space(100);

            GUILayout.Label(hSpace + "Magnitude: " +
                    pb.GetComponent<Rigidbody>().velocity.magnitude.ToString(), skinStyle);
            GUILayout.Label(hSpace + "      KPH: " +
                    simulatedKPH.ToString(), skinStyle);
            GUILayout.Label(hSpace + "      MPH: " +
                    simulatedMPH.ToString(), skinStyle);
        }
    }
}
