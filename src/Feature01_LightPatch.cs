using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 기능1 - LightEnabled가 켜지면 모닥불·횃불 등 화염류 광원의 밝기·범위를 배율 키운다.
    /// 화염류는 Fireplace에 붙은 Light 자식을 LightFlicker가 깜빡이며 구동하므로 LightFlicker.Awake에서
    /// 기준 밝기(m_baseIntensity)와 범위를 조정한다.
    /// 손에 든 횃불/랜턴처럼 Fireplace 없이 LightFlicker만 붙은 광원은 LightIncludeHandheld가
    /// 켜져 있을 때만 배율을 적용한다.
    /// </summary>
    [HarmonyPatch(typeof(LightFlicker), "Awake")]
    internal static class Feature01_LightFlickerPatch
    {
        /// <summary>
        /// Each newly awakened LightFlicker is scaled once, so a changed multiplier affects only
        /// lights created afterwards.
        /// </summary>
        [HarmonyPostfix]
        private static void Postfix(LightFlicker __instance)
        {
            if (!TweaksConfig.LightEnabled.Value) return;

            try
            {
                bool hasFireplace = __instance.GetComponentInParent<Fireplace>() != null;
                // Lights with no Fireplace above them are left untouched unless
                // LightIncludeHandheld is set.
                if (!hasFireplace && !TweaksConfig.LightIncludeHandheld.Value) return;

                Traverse t = Traverse.Create(__instance);
                float baseIntensity = t.Field("m_baseIntensity").GetValue<float>();
                // Scaling m_baseIntensity, not light.intensity, makes the flicker keep working
                // around the raised level.
                t.Field("m_baseIntensity").SetValue(baseIntensity * TweaksConfig.LightIntensityMultiplier.Value);

                Light light = t.Field("m_light").GetValue<Light>();
                if (light != null)
                {
                    light.range *= TweaksConfig.LightRangeMultiplier.Value;
                }
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능1-광원] LightFlicker '{__instance.name}' 처리 중 오류: {ex}");
            }
        }
    }

    /// <summary>
    /// 모닥불 본체(Fireplace) 자식에 LightFlicker 없이 직접 붙은 Light 보강.
    /// </summary>
    [HarmonyPatch(typeof(Fireplace), "Awake")]
    internal static class Feature01_FireplaceLightPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Fireplace __instance)
        {
            if (!TweaksConfig.LightEnabled.Value) return;

            try
            {
                // This includes inactive children, so lights switched off at Awake are scaled too.
                Light[] lights = __instance.gameObject.GetComponentsInChildren<Light>(true);
                foreach (Light light in lights)
                {
                    // LightFlicker lights are already scaled by the LightFlicker patch; scaling
                    // them here too would apply both multipliers twice.
                    if (light.GetComponent<LightFlicker>() != null) continue;

                    light.intensity *= TweaksConfig.LightIntensityMultiplier.Value;
                    light.range *= TweaksConfig.LightRangeMultiplier.Value;
                }
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능1-광원] Fireplace '{__instance.name}' 처리 중 오류: {ex}");
            }
        }
    }
}
