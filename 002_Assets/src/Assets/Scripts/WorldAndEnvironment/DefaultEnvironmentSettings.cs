/*
 * On start, finds the weather system and the cloud manager by object name. If the weather system
 * exists, it applies the saved time of day, weather, cloud coverage and fog from PlayerPrefs, each
 * only when its key exists, and sets the sky material's exposure. Setting the hour also rebakes
 * the shared reflection probe a second later. A cloud change is followed by setting the tint
 * strength to 99 for one frame and then back to 100.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class DefaultEnvironmentSettings : MonoBehaviour
{
	public UniStormWeatherSystem_C UniStormWeatherSystemScript;

	public CloudsToy ct;

	public Material skyMaterial;

	public virtual IEnumerator Start()
	{
		if (GameObject.Find("UniStormSystemEditor") != null && (UniStormWeatherSystem_C)GameObject.Find("UniStormSystemEditor").GetComponent(typeof(UniStormWeatherSystem_C)) != null)
		{
			UniStormWeatherSystemScript = (UniStormWeatherSystem_C)GameObject.Find("UniStormSystemEditor").GetComponent(typeof(UniStormWeatherSystem_C));
		}
		if (GameObject.Find("CloudsToy Mngr") != null && (CloudsToy)GameObject.Find("CloudsToy Mngr").GetComponent(typeof(CloudsToy)) != null)
		{
			ct = (CloudsToy)GameObject.Find("CloudsToy Mngr").GetComponent(typeof(CloudsToy));
		}
		if (UniStormWeatherSystemScript != null)
		{
			// Yielding a plain value such as 2 waits a single frame, like yield return null, so
			// the saved values are applied a frame after the lookups.
			yield return 2;
			if (PlayerPrefs.HasKey("CONDITIONS_TIME"))
			{
				Debug.Log("Setting Default Time Of Day: " + PlayerPrefs.GetInt("CONDITIONS_TIME"));
				SetHour(PlayerPrefs.GetInt("CONDITIONS_TIME"));
			}
			if (PlayerPrefs.HasKey("CONDITIONS_WEATHER"))
			{
				Debug.Log("Setting Default Weather: " + PlayerPrefs.GetInt("CONDITIONS_WEATHER"));
				SetWeather(PlayerPrefs.GetInt("CONDITIONS_WEATHER"));
			}
			if (PlayerPrefs.HasKey("CONDITIONS_CLOUDS"))
			{
				Debug.Log("Setting Default Cloud Coverage: " + PlayerPrefs.GetInt("CONDITIONS_CLOUDS"));
				SetClouds(PlayerPrefs.GetInt("CONDITIONS_CLOUDS"));
			}
			if (PlayerPrefs.HasKey("USER_GRAPHICS_OPTIONS_FOG"))
			{
				RenderSettings.fog = PlayerPrefsBooleans.GetBool("USER_GRAPHICS_OPTIONS_FOG");
			}
			if (skyMaterial != null)
			{
				skyMaterial.SetFloat("_Exposure", 1.4f);
			}
		}
	}

	public virtual void SetHour(int hour)
	{
		Debug.Log("Set Hour: " + hour);
		// Minutes are zeroed so that the saved value sets a whole hour before LoadTime applies it.
		UniStormWeatherSystemScript.realStartTimeMinutes = 0;
		UniStormWeatherSystemScript.realStartTime = hour;
		UniStormWeatherSystemScript.LoadTime();
		StartCoroutine(UpdateReflectionProbe());
	}

	public virtual IEnumerator UpdateReflectionProbe()
	{
		// The probe is baked after a one-second delay, and only if the shared instance exists.
		yield return new WaitForSeconds(1f);
		if (BakeReflectionProbe.com != null)
		{
			Debug.LogWarning("BAKING PROBE!");
			BakeReflectionProbe.com.Bake();
		}
	}

	public virtual void SetWeather(int weather)
	{
		UniStormWeatherSystemScript.weatherForecaster = weather;
	}

	public virtual void SetClouds(int coverage)
	{
		if (ct != null && CloudsToyCloudsBridge.com != null)
		{
			// Coverage 2 with a multiplier of 5 gives 10 clouds.
			ct.NumberClouds = coverage * CloudsToyCloudsBridge.com.maxCloudMultiplier;
			StartCoroutine(FixSetClouds());
		}
	}

	public virtual IEnumerator FixSetClouds()
	{
		ct.TintStrength = 99;
		yield return null;
		ct.TintStrength = 100;
	}
}
