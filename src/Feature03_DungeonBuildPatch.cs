using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 기능3 - DungeonBuildEnabled가 켜져 있고 플레이어가 실내(던전)에 있으면, 배치 유령(placement ghost)의
    /// Piece 배치 제한(바닥 전용·경작지 전용·던전 금지)을 UpdatePlacementGhost 동안만 완화하고,
    /// 호출이 끝나면 원래 값으로 되돌린다.
    /// </summary>
    [HarmonyPatch(typeof(Player), "UpdatePlacementGhost")]
    internal static class Feature03_DungeonBuildPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Player __instance, out State __state)
        {
            __state = null;

            if (!TweaksConfig.DungeonBuildEnabled.Value) return;

            try
            {
                // Outdoors the ghost keeps its normal placement rules.
                if (!__instance.InInterior()) return;

                GameObject ghost = Traverse.Create(__instance).Field("m_placementGhost").GetValue<GameObject>();
                if (ghost == null) return;

                Piece piece = ghost.GetComponent<Piece>();
                if (piece == null) return;

                // The originals are saved before they are overwritten. Postfix writes them back,
                // so the relaxed flags last only for this one UpdatePlacementGhost call.
                __state = new State
                {
                    Piece = piece,
                    GroundPiece = piece.m_groundPiece,
                    GroundOnly = piece.m_groundOnly,
                    CultivatedGroundOnly = piece.m_cultivatedGroundOnly,
                    AllowedInDungeons = piece.m_allowedInDungeons
                };

                piece.m_groundPiece = false;
                piece.m_groundOnly = false;
                piece.m_cultivatedGroundOnly = false;
                piece.m_allowedInDungeons = true;
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능3-던전건설] 사전 처리 중 오류: {ex}");
                // On error no state is passed, so Postfix leaves the piece as it is.
                __state = null;
            }
        }

        [HarmonyPostfix]
        private static void Postfix(State __state)
        {
            if (__state == null) return;

            try
            {
                __state.Piece.m_groundPiece = __state.GroundPiece;
                __state.Piece.m_groundOnly = __state.GroundOnly;
                __state.Piece.m_cultivatedGroundOnly = __state.CultivatedGroundOnly;
                __state.Piece.m_allowedInDungeons = __state.AllowedInDungeons;
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능3-던전건설] 복원 중 오류: {ex}");
            }
        }

        /// <summary>
        /// Holds the piece together with the four flag values it had before Prefix.
        /// </summary>
        private sealed class State
        {
            public Piece Piece;
            public bool GroundPiece;
            public bool GroundOnly;
            public bool CultivatedGroundOnly;
            public bool AllowedInDungeons;
        }
    }
}
