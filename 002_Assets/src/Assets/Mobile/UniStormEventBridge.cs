/*
 * Relays UI choices of hour, weather and cloud coverage to the weather system and the cloud
 * manager, which it finds by scene object name. Awake looks up both components and hides the
 * events panel. Start repeats the weather lookup one second later, and SetHour and SetWeather
 * retry it while the reference is still null. Each setter hides the panel when it finishes, and
 * SetHour does so only after baking the reflection probe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Random = System.Random;

[Serializable]
public class UniStormEventBridge : MonoBehaviour
{

    public UniStormWeatherSystem_C UniStormWeatherSystemScript;
    public CloudsToy ct;

    public GameObject eventsPanel;

    // Use this for initialization
    public virtual void Awake()
    {
        if (GameObject.Find("UniStormSystemEditor") != null &&
            (UniStormWeatherSystem_C) GameObject.Find("UniStormSystemEditor").GetComponent(typeof (UniStormWeatherSystem_C)) !=
            null)
            UniStormWeatherSystemScript =
                (UniStormWeatherSystem_C) GameObject.Find("UniStormSystemEditor").GetComponent(typeof (UniStormWeatherSystem_C));

        if (GameObject.Find("CloudsToy Mngr") != null && (CloudsToy) GameObject.Find("CloudsToy Mngr").GetComponent(typeof (CloudsToy)) !=
            null)
            ct = (CloudsToy) GameObject.Find("CloudsToy Mngr").GetComponent(typeof (CloudsToy));

        // With no panel assigned, the bridge's own object acts as the panel, so hiding the panel
        // deactivates this object.
        if (eventsPanel == null)
            eventsPanel = gameObject;

        eventsPanel.SetActive(false);

    }

    public virtual IEnumerator Start()
    {

        yield return new WaitForSeconds(1);

        // Runs one second after startup and overwrites the reference if the object is found then.
        if (GameObject.Find("UniStormSystemEditor") != null &&
            (UniStormWeatherSystem_C) GameObject.Find("UniStormSystemEditor").GetComponent(typeof (UniStormWeatherSystem_C)) !=
            null)
            UniStormWeatherSystemScript =
                (UniStormWeatherSystem_C) GameObject.Find("UniStormSystemEditor").GetComponent(typeof (UniStormWeatherSystem_C));

    }

    public virtual void SetHour(int hour)
    {

        Debug.Log("Set Hour: " + hour);
        if (UniStormWeatherSystemScript == null && GameObject.Find("UniStormSystemEditor") != null &&
            (UniStormWeatherSystem_C) GameObject.Find("UniStormSystemEditor").GetComponent(typeof (UniStormWeatherSystem_C)) !=
            null)
            UniStormWeatherSystemScript =
                (UniStormWeatherSystem_C) GameObject.Find("UniStormSystemEditor").GetComponent(typeof (UniStormWeatherSystem_C));


        if (UniStormWeatherSystemScript != null)
        {
            // Minutes are zeroed so the new start time falls exactly on the hour before LoadTime
            // applies it.
            UniStormWeatherSystemScript.realStartTimeMinutes = 0;
            UniStormWeatherSystemScript.realStartTime = hour;
            UniStormWeatherSystemScript.LoadTime();
            StartCoroutine(UpdateReflectionProbe());
        }
    }

    public virtual IEnumerator UpdateReflectionProbe()
    {

        // Unity treats a yielded number as a one-frame wait, so the bake happens on the next
        // frame, after LoadTime has run.
        yield return 12;

        if (BakeReflectionProbe.com != null)
            BakeReflectionProbe.com.Bake();

        if (eventsPanel != null)
            eventsPanel.SetActive(false);
    }

    public virtual void SetWeather(int weather)
    {
        Debug.Log("Set Weather: " + weather);

        if (UniStormWeatherSystemScript == null && GameObject.Find("UniStormSystemEditor") != null &&
            (UniStormWeatherSystem_C) GameObject.Find("UniStormSystemEditor").GetComponent(typeof (UniStormWeatherSystem_C)) !=
            null)
            UniStormWeatherSystemScript =
                (UniStormWeatherSystem_C) GameObject.Find("UniStormSystemEditor").GetComponent(typeof (UniStormWeatherSystem_C));

        // The weather value is passed on as a raw index, with no range check here.
        if (UniStormWeatherSystemScript != null)
            UniStormWeatherSystemScript.weatherForecaster = weather;

        if (eventsPanel != null)
            eventsPanel.SetActive(false);

    }

    public virtual void SetClouds(int coverage)
    {

        // Does nothing, and leaves the panel open, unless both the cloud manager and the bridge
        // instance exist.
        if (ct != null && CloudsToyCloudsBridge.com != null)
        {
            // Coverage is scaled by the shared multiplier: coverage 3 with a multiplier of 10 asks
            // for 30 clouds.
            ct.NumberClouds = coverage*CloudsToyCloudsBridge.com.maxCloudMultiplier;
            StartCoroutine(FixSetClouds());
        }
    }

    //fix forces the cloud material to update
    public virtual IEnumerator FixSetClouds()
    {
        ct.TintStrength = 99;
        yield return null;
        ct.TintStrength = 100;

        if (eventsPanel != null)
            eventsPanel.SetActive(false);
    }
}
