/*
 * Overrides the day length on EnvMan right after Awake when the option is on, converting the
 * configured seconds to long. A config change made later applies only to an EnvMan that wakes
 * afterwards.
 */
using System;
using HarmonyLib;

namespace Tweaks
{
    /// <summary>
    /// 기능 14: 하루 길이(낮밤) 조정 — EnvMan.m_dayLengthSec.
    /// </summary>
    [HarmonyPatch(typeof(EnvMan), "Awake")]
    internal static class Feature14_DayLengthPatch
    {
        [HarmonyPostfix]
        private static void Postfix(EnvMan __instance)
        {
            if (!TweaksConfig.DayLengthEnabled.Value)
            {
                return;
            }

            try
            {
                __instance.m_dayLengthSec = (long)TweaksConfig.DayLengthSeconds.Value;
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능14-하루길이] 처리 중 오류: {ex}");
            }
        }
    }
}
