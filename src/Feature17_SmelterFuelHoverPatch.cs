/*
 * Adds to Smelter.OnHoverAddFuel. While bulk insert is enabled, it records the aimed smelter as a
 * fuel target in Feature17_HoverState and appends the bulk-insert hint to the hover text. Errors
 * are logged and the game's text is left as it was.
 */
using HarmonyLib;

namespace Tweaks
{
    /// <summary>기능17 — 제련소·용광로·숯가마 등 제련 기기 조준 시 '[단축키] 일괄 투입' 안내 줄을 추가</summary>
    [HarmonyPatch(typeof(Smelter), "OnHoverAddFuel")]
    internal static class Feature17_SmelterFuelHoverPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Smelter __instance, ref string __result)
        {
            if (!TweaksConfig.BulkInsertEnabled.Value)
                return;
            try
            {
                // Mark runs before AppendHint, so the smelter is recorded even when no hint line
                // is added.
                Feature17_HoverState.Mark(__instance, false);
                Feature17_Core.AppendHint(__instance, false, ref __result);
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능17-일괄투입] 연료 조준 표시 중 오류: {ex}");
            }
        }
    }
}
