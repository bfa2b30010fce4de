using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 기능9 - 제련용량. Awake의 한 번 계산만 배율을 적용하므로 설정 변경은 재로딩 필요.
    /// </summary>
    [HarmonyPatch(typeof(Smelter), "Awake")]
    internal static class Feature09_SmelterCapacityPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Smelter __instance)
        {
            if (!TweaksConfig.SmelterCapacityEnabled.Value) return;

            try
            {
                // A capacity of zero stays zero, so a smelter without ore or fuel gains none.
                // Example: 10 ore × 1.5 gives 15. A tiny multiplier that rounds to 0 is clamped to
                // 1. RoundToInt rounds .5 to even, so 2.5 becomes 2.
                if (__instance.m_maxOre > 0)
                {
                    __instance.m_maxOre = Mathf.Max(1, Mathf.RoundToInt(__instance.m_maxOre * TweaksConfig.SmelterOreMultiplier.Value));
                }
                if (__instance.m_maxFuel > 0)
                {
                    __instance.m_maxFuel = Mathf.Max(1, Mathf.RoundToInt(__instance.m_maxFuel * TweaksConfig.SmelterFuelMultiplier.Value));
                }
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능9-제련용량] '{__instance.name}' 처리 중 오류: {ex}");
            }
        }
    }
}
