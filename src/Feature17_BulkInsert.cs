/*
 * Tracks which smelter the player last aimed at and whether that was its ore input, and extends
 * the ore input's hover text with a hint from Feature17_Core. Readers get the state through
 * TryGetFresh, which counts it as current for only 0.2 s of unscaled time.
 */
using System;
using HarmonyLib;

namespace Tweaks
{
    /// <summary>
    /// 기능 17: 제련소 조준 상태 — 마지막으로 조준한 제련소와 투입 종류(광석 여부)를
    /// 짧은 시간 동안 유지한다.
    /// </summary>
    internal static class Feature17_HoverState
    {
        public static Smelter Smelter;
        public static bool IsOre;
        /// <summary>
        /// Starting at -999 keeps TryGetFresh false until the first Mark.
        /// </summary>
        public static float LastSeenTime = -999f;

        public static void Mark(Smelter smelter, bool isOre)
        {
            Smelter = smelter;
            IsOre = isOre;
            LastSeenTime = UnityEngine.Time.unscaledTime;
        }

        public static bool TryGetFresh(out Smelter smelter, out bool isOre)
        {
            smelter = Smelter;
            isOre = IsOre;
            // A Mark at 5.00 s reads as fresh at 5.15 s but not at 5.25 s. Unscaled time keeps
            // this window independent of the game's time scale.
            return smelter != null && UnityEngine.Time.unscaledTime - LastSeenTime < 0.2f;
        }
    }

    [HarmonyPatch(typeof(Smelter), "OnHoverAddOre")]
    internal static class Feature17_SmelterOreHoverPatch
    {
        // 광석 투입구 조준 시 상태를 기록하고 안내 문구를 덧붙인다.
        [HarmonyPostfix]
        private static void Postfix(Smelter __instance, ref string __result)
        {
            if (!TweaksConfig.BulkInsertEnabled.Value)
            {
                return;
            }

            try
            {
                // The state is recorded before the hint is appended, so it is marked even if
                // building the hint throws.
                Feature17_HoverState.Mark(__instance, true);
                Feature17_Core.AppendHint(__instance, true, ref __result);
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능17-일괄투입] 투입물 조준 표시 중 오류: {ex}");
            }
        }
    }
}
