using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 기능2 - NoBuildZoneEnabled가 켜지면 Location.IsInsideNoBuildLocation이 항상 false를 돌려주어
    /// 건설 금지 구역 제한을 해제한다. 꺼져 있으면 원본을 그대로 실행한다.
    /// </summary>
    [HarmonyPatch(typeof(Location), "IsInsideNoBuildLocation")]
    internal static class Feature02_NoBuildZonePatch
    {
        [HarmonyPrefix]
        private static bool Prefix(Vector3 point, ref bool __result)
        {
            // When disabled, returning true runs the original. Otherwise the original is skipped
            // and every point reports as outside.
            if (!TweaksConfig.NoBuildZoneEnabled.Value) return true;

            __result = false;
            return false;
        }
    }
}
