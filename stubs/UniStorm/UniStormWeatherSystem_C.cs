// Stand-in for the UniStorm weather renderer asset: holds the time of day and weather the scripts set;
// LoadTime sets the time of day (and with it the ambient light) from realStartTime and realStartTimeMinutes.
using UnityEngine;

public class UniStormWeatherSystem_C : MonoBehaviour
{
	public float realStartTime = 12, realStartTimeMinutes;
	public int weatherForecaster;
	public GameObject cameraObject;
	/// <summary>Time of day, 0..1 from midnight.</summary>
	public float startTime = 0.5f;

	public void LoadTime()
	{
		startTime = (realStartTime + realStartTimeMinutes / 60f) / 24f;
		float daylight = 0.1f + 0.8f * Mathf.Clamp01(Mathf.Sin((startTime - 0.25f) * 2 * Mathf.PI) * 0.5f + 0.5f);
		RenderSettings.ambientLight = new Color(daylight, daylight, daylight, 1);
	}
}
