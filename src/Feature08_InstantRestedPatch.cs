using System.Runtime.CompilerServices;
using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 기능8 - 불 근처에 InstantRestedWaitSeconds 이상 머무르면 휴식(Rested) 효과를 곧바로 부여한다.
    /// 부여한 UpdateEnvStatusEffects 호출 동안에는 InShelter()가 true를 돌려주도록 우회 플래그를 세운다.
    /// </summary>
    [HarmonyPatch(typeof(Player), "UpdateEnvStatusEffects")]
    internal static class Feature08_InstantRestedPatch
    {
        /// <summary>
        /// The flag is per thread, so it only affects InShelter calls on the thread running
        /// UpdateEnvStatusEffects.
        /// </summary>
        [System.ThreadStatic]
        private static bool s_bypassActive;

        private static readonly ConditionalWeakTable<Player, StrongBox<float>> s_nearFireAccum = new ConditionalWeakTable<Player, StrongBox<float>>();

        internal static bool IsBypassActive => s_bypassActive;

        [HarmonyPrefix]
        private static void Prefix(Player __instance, float dt)
        {
            // Cleared first so a flag from an earlier call can never carry over.
            s_bypassActive = false;

            if (!TweaksConfig.InstantRestedEnabled.Value) return;

            try
            {
                float nearFireTimer = Traverse.Create(__instance).Field("m_nearFireTimer").GetValue<float>();
                // A timer below 0.25 is taken to mean a fire is close.
                bool nearFire = nearFireTimer < 0.25f;

                var box = s_nearFireAccum.GetOrCreateValue(__instance);
                if (!nearFire)
                {
                    // Leaving the fire resets the count, so the wait must be unbroken.
                    box.Value = 0f;
                    return;
                }

                box.Value += dt;

                // Example: a wait of 10 s with dt 0.1 passes after 100 calls. From then on, Rested
                // is re-added and the flag set on every call while still near a fire.
                if (box.Value >= TweaksConfig.InstantRestedWaitSeconds.Value)
                {
                    s_bypassActive = true;
                    __instance.GetSEMan().AddStatusEffect(SEMan.s_statusEffectRested, true, 0, 0f);
                }
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능8-휴식즉시적용] 처리 중 오류: {ex}");
            }
        }

        [HarmonyPostfix]
        private static void Postfix()
        {
            // Cleared after the original runs, so InShelter elsewhere is unaffected.
            s_bypassActive = false;
        }
    }

    /// <summary>
    /// 우회 플래그(IsBypassActive)가 켜져 있을 때만 InShelter() 결과를 true로 바꾼다.
    /// </summary>
    [HarmonyPatch(typeof(Player), "InShelter")]
    internal static class Feature08_ShelterBypassPatch
    {
        [HarmonyPostfix]
        private static void Postfix(ref bool __result)
        {
            if (Feature08_InstantRestedPatch.IsBypassActive) __result = true;
        }
    }
}
