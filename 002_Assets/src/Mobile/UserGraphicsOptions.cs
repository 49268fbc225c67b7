/*
 * Applies graphics toggles from the UI. Each setter stores its toggle's state as a boolean
 * preference, reads it back and applies that value to quality, light or render settings. A setter
 * does nothing if its toggle is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

[Serializable]
public class UserGraphicsOptions : MonoBehaviour
{

    public Toggle antialiasing;
    public Toggle dynamicShadows;
    public Toggle fog;
    public Toggle bloom;
    public Toggle sunShafts;



    public virtual void SetAntialiasing() {

        if(antialiasing != null) {
            PlayerPrefsBooleans.SetBool("USER_GRAPHICS_OPTIONS_ANTIALIASING",antialiasing.isOn);

            // Enabled means 4x multisampling, and disabled turns multisampling off.
            if(PlayerPrefsBooleans.GetBool("USER_GRAPHICS_OPTIONS_ANTIALIASING"))
                QualitySettings.antiAliasing = 4;
            else
                QualitySettings.antiAliasing = 0;
        }
    }

    public virtual void SetDynamicShadows() {

        if(dynamicShadows != null) {
            PlayerPrefsBooleans.SetBool("USER_GRAPHICS_OPTIONS_DYNAMICSHADOWS",dynamicShadows.isOn);

            // Only directional lights change, and other light types keep their shadow setting.
            // Enabled gives soft shadows.
            var sceneLights = FindObjectsOfType(typeof(Light)) as Light[];

            int i = 0;
            for(int lightCount = sceneLights.Length; i < lightCount; i++) {
                var light = sceneLights[i];
                if(light.type == LightType.Directional) {
                    if(PlayerPrefsBooleans.GetBool("USER_GRAPHICS_OPTIONS_DYNAMICSHADOWS"))
                        light.shadows = LightShadows.Soft;
                    else
                        light.shadows = LightShadows.None;
                }
            }
        }
    }

    public virtual void SetFog() {

        if(fog != null) {
            PlayerPrefsBooleans.SetBool("USER_GRAPHICS_OPTIONS_FOG",fog.isOn);
            // Fog follows the stored value rather than reading the toggle directly.
            RenderSettings.fog = PlayerPrefsBooleans.GetBool("USER_GRAPHICS_OPTIONS_FOG");
        }
    }
}
