using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 기능5 - 벌집 설치/천장 사용(BeehiveCeilingEnabled) 및 천장 무시(BeehiveIgnoreCoverEnabled).
    /// </summary>
    [HarmonyPatch(typeof(Beehive), "Awake")]
    internal static class Feature05_BeehiveCeilingPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Beehive __instance)
        {
            if (!TweaksConfig.BeehiveCeilingEnabled.Value) return;

            try
            {
                // If there is no m_piece, the hive is left as it is.
                Piece piece = Traverse.Create(__instance).Field("m_piece").GetValue<Piece>();
                if (piece != null)
                {
                    // Only this hive instance's Piece changes.
                    piece.m_groundPiece = false;
                }
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능5-벌집천장] '{__instance.name}' 처리 중 오류: {ex}");
            }
        }
    }

    /// <summary>
    /// 기능5+ - Beehive.HaveFreeSpace가 항상 true를 돌려주게 하여 주변 공간/지붕 조건 때문에
    /// 꿀 생산이 멈추지 않게 한다.
    /// </summary>
    [HarmonyPatch(typeof(Beehive), "HaveFreeSpace")]
    internal static class Feature05_BeehiveIgnoreCoverPatch
    {
        [HarmonyPrefix]
        private static bool Prefix(ref bool __result)
        {
            if (!TweaksConfig.BeehiveIgnoreCoverEnabled.Value) return true;

            // The original is skipped entirely, so none of its space or cover checks run.
            __result = true;
            return false;
        }
    }
}
