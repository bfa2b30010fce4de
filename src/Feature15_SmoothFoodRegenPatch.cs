using System;
using System.Runtime.CompilerServices;
using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 기능 15: 음식 체력 회복 분산 — 바닐라의 10초 주기 회복 타이머를 매번 0으로 되돌려 억제하고,
    /// 매 프레임 dt를 적립해 1초마다 10초 회복량의 1/10씩 회복한다.
    /// </summary>
    [HarmonyPatch(typeof(Player), "UpdateFood")]
    internal static class Feature15_SmoothFoodRegenPatch
    {
        // 인스턴스별(플레이어별) 회복 적립 시계.
        private static readonly ConditionalWeakTable<Player, StrongBox<float>> s_accum
            = new ConditionalWeakTable<Player, StrongBox<float>>();

        // 바닐라 회복 타이머를 매번 0으로 되돌려 10초 주기 회복을 억제한다.
        [HarmonyPrefix]
        private static void Prefix(Player __instance)
        {
            if (!TweaksConfig.SmoothFoodRegenEnabled.Value)
            {
                return;
            }

            try
            {
                // Zeroing the timer on every update keeps the original periodic heal from ever
                // firing while this option is on.
                Traverse.Create(__instance).Field("m_foodRegenTimer").SetValue(0f);
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능15-회복분산] 바닐라 회복 타이머 억제 중 오류: {ex}");
            }
        }

        [HarmonyPostfix]
        private static void Postfix(Player __instance, float dt, bool forceUpdate)
        {
            // Forced updates, such as the dt = 0 call after eating, add no time and give no heal.
            if (!TweaksConfig.SmoothFoodRegenEnabled.Value || forceUpdate)
            {
                return;
            }

            try
            {
                StrongBox<float> accum = s_accum.GetOrCreateValue(__instance);
                accum.Value += dt;
                // The loop handles long frames. With dt 2.3, two heals are applied and 0.3 carries
                // over.
                while (accum.Value >= 1f)
                {
                    accum.Value -= 1f;
                    ApplyOneSecondRegen(__instance);
                }
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능15-회복분산] 1초 회복 적용 중 오류: {ex}");
            }
        }

        // 1초 단위 회복: 음식 회복량 합계의 1/10에 회복 배율을 곱한다.
        private static void ApplyOneSecondRegen(Player player)
        {
            float foodHpPerSec = 0f;
            foreach (Player.Food food in player.GetFoods())
            {
                foodHpPerSec += food.m_item.m_shared.m_foodRegen;
            }
            if (foodHpPerSec <= 0f)
            {
                return;
            }

            float multiplier = 1f;
            player.GetSEMan().ModifyHealthRegen(ref multiplier);
            // For example, regens of 4 and 2 with a multiplier of 1.5 give 6 / 10 × 1.5 = 0.9 HP
            // each second, or 9 over ten seconds.
            float hp = foodHpPerSec / 10f * multiplier;
            if (hp > 0f)
            {
                player.Heal(hp, true);
            }
        }
    }
}
