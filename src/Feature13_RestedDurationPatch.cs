using System;
using HarmonyLib;

namespace Tweaks
{
    /// <summary>
    /// 기능 13: 휴식 효과 지속시간 — SE_Rested.Setup 직전에 m_baseTTL /
    /// m_TTLPerComfortLevel을 설정값으로 치환한다. 매번 설정값을 다시 써넣으므로
    /// 설정 변경이 다음 휴식 시작 시 반영된다.
    /// </summary>
    [HarmonyPatch(typeof(SE_Rested), "Setup")]
    internal static class Feature13_RestedDurationPatch
    {
        /// <summary>
        /// This must run before Setup so that Setup reads the replaced values. They are written on
        /// every call, so a changed setting applies to the next rest.
        /// </summary>
        [HarmonyPrefix]
        private static void Prefix(SE_Rested __instance)
        {
            if (!TweaksConfig.RestedDurationEnabled.Value)
            {
                return;
            }

            try
            {
                __instance.m_baseTTL = TweaksConfig.RestedBaseDuration.Value;
                __instance.m_TTLPerComfortLevel = TweaksConfig.RestedDurationPerComfort.Value;
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능13-휴식지속시간] 처리 중 오류: {ex}");
            }
        }
    }
}
