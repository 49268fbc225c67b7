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

        var isToggleOn = true;

        if(antialiasing != null) {
            PlayerPrefsBooleans.SetBool("USER_GRAPHICS_OPTIONS_ANTIALIASING",antialiasing.isOn);

            if(PlayerPrefsBooleans.GetBool("USER_GRAPHICS_OPTIONS_ANTIALIASING") == isToggleOn)
                QualitySettings.antiAliasing = 4;
            else
                QualitySettings.antiAliasing = 0;
        }
    }

    public virtual void SetDynamicShadows() {

        var isToggleOn = true;

        if(dynamicShadows != null) {
            PlayerPrefsBooleans.SetBool("USER_GRAPHICS_OPTIONS_DYNAMICSHADOWS",dynamicShadows.isOn);

            var sceneLights = FindObjectsOfType(typeof(Light)) as Light[];

            int i = 0;
            var arr = sceneLights;
            for(int rnLgtforLight = arr.Length; i < rnLgtforLight; i++) {
                var light = arr[i];
                if(light.type == LightType.Directional) {
                    if(PlayerPrefsBooleans.GetBool("USER_GRAPHICS_OPTIONS_DYNAMICSHADOWS") == isToggleOn)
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
            RenderSettings.fog = PlayerPrefsBooleans.GetBool("USER_GRAPHICS_OPTIONS_FOG");
        }
    }
}
