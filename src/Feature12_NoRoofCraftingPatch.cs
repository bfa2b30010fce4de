/*
 * Clears the roof requirement on each crafting station right after its Start runs when the option
 * is on. Stations that started while the option was off keep their own setting, and a failure is
 * logged with the station's name.
 */
using System;
using HarmonyLib;

namespace Tweaks
{
    /// <summary>
    /// 기능 12: 지붕 없이 제작대 사용.
    /// </summary>
    [HarmonyPatch(typeof(CraftingStation), "Start")]
    internal static class Feature12_NoRoofCraftingPatch
    {
        [HarmonyPostfix]
        private static void Postfix(CraftingStation __instance)
        {
            if (!TweaksConfig.NoRoofCraftingEnabled.Value)
            {
                return;
            }

            try
            {
                __instance.m_craftRequireRoof = false;
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능12-지붕요구제거] '{__instance.name}' 처리 중 오류: {ex}");
            }
        }
    }
}
