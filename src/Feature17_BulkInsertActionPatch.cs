/*
 * Runs after every Player.Update, but only for the local player while bulk insert is enabled. When
 * the shortcut goes down it takes the smelter and ore-or-fuel flag from Feature17_HoverState and
 * hands them to Feature17_Core.DoBulkInsert.
 */
using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>기능17 — 조준 중인 투입구에 단축키를 누르면 Switch.Interact를 연타해 일괄 투입</summary>
    [HarmonyPatch(typeof(Player), "Update")]
    internal static class Feature17_BulkInsertActionPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Player __instance)
        {
            if (!TweaksConfig.BulkInsertEnabled.Value ||
                __instance != Player.m_localPlayer)
                return;
            try
            {
                if (!TweaksConfig.BulkInsertShortcut.Value.IsDown())
                    return;
                // Nothing happens unless TryGetFresh gives back a smelter, so a shortcut press
                // with nothing recorded is ignored.
                if (!Feature17_HoverState.TryGetFresh(out var smelter, out var isOre))
                    return;
                Feature17_Core.DoBulkInsert(smelter, isOre, __instance);
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능17-일괄투입] 단축키 처리 중 오류: {ex}");
            }
        }
    }
}
