using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 기능4 - 제작 부속품(StationExtension)과 제작대 사이의 거리 제한(m_maxStationDistance)을 설정값으로 바꾼다.
    /// 설정값이 0 이하이면 사실상 무제한(100000m)으로 둔다.
    /// </summary>
    [HarmonyPatch(typeof(StationExtension), "Awake")]
    internal static class Feature04_StationExtensionRangePatch
    {
        [HarmonyPostfix]
        private static void Postfix(StationExtension __instance)
        {
            if (!TweaksConfig.StationDistanceEnabled.Value) return;

            try
            {
                float dist = TweaksConfig.StationDistance.Value;
                // A value of zero or less means 100000 m, which is effectively unlimited. This is
                // set per instance at Awake, so a config change affects only extensions created
                // later.
                __instance.m_maxStationDistance = dist <= 0f ? 100000f : dist;
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능4-부속품거리] '{__instance.name}' 처리 중 오류: {ex}");
            }
        }
    }

    /// <summary>
    /// 기능4 - 같은 종류의 부속품이 가까이 있어도 배치가 막히지 않도록
    /// OtherExtensionInRange가 항상 false를 반환하게 한다.
    /// </summary>
    [HarmonyPatch(typeof(StationExtension), "OtherExtensionInRange")]
    internal static class Feature04_StationSpacingPatch
    {
        [HarmonyPrefix]
        private static bool Prefix(ref bool __result)
        {
            // Reporting false means no other extension counts as in range, so placement is never
            // blocked for spacing.
            if (!TweaksConfig.StationSpacingEnabled.Value) return true;

            __result = false;
            return false;
        }
    }
}
