using System.Runtime.CompilerServices;
using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 기능6 - 비(강수) 중일 때 지붕 아래가 아닌 작물의 성장을 배율만큼 가속한다.
    /// SUpdate Postfix에서 지난 적용 이후 경과한 시간 × (배율−1)만큼 m_plantTime을 과거로 되감는다.
    /// 같은 작물에는 최소 MinIntervalSeconds 간격으로만 적용하고, 300초를 넘는 간격(로딩 재개 등)은 건너뛴다.
    /// </summary>
    [HarmonyPatch(typeof(Plant), "SUpdate")]
    internal static class Feature06_RainGrowthPatch
    {
        private const float MinIntervalSeconds = 5f;

        /// <summary>
        /// Weak keys let an entry disappear along with its plant. Each plant keeps the time growth
        /// was last rewound.
        /// </summary>
        private static readonly ConditionalWeakTable<Plant, StrongBox<float>> s_lastApplied = new ConditionalWeakTable<Plant, StrongBox<float>>();

        [HarmonyPostfix]
        private static void Postfix(Plant __instance)
        {
            if (!TweaksConfig.RainGrowthEnabled.Value) return;

            try
            {
                if (!EnvMan.IsWet()) return;

                float multiplier = TweaksConfig.RainGrowthMultiplier.Value;
                // A multiplier of 1 or less means no speed-up.
                if (multiplier <= 1f) return;

                ZNetView nview = Traverse.Create(__instance).Field("m_nview").GetValue<ZNetView>();
                // Only the ZDO owner rewinds the plant time, so clients do not each apply the
                // bonus.
                if (nview == null || !nview.IsValid() || !nview.IsOwner()) return;

                StrongBox<float> lastBox = s_lastApplied.GetOrCreateValue(__instance);
                float now = Time.time;
                float dtReal = now - lastBox.Value;
                // A stored value of zero means the plant has never been seen; the first tick only
                // records the time.
                bool firstTick = lastBox.Value <= 0f;
                if (!firstTick && dtReal < MinIntervalSeconds) return;
                // The time is stored before the 300 s check, so after a long gap the next interval
                // is measured from now.
                lastBox.Value = now;
                if (firstTick || dtReal <= 0f || dtReal > 300f) return;

                Vector3 pos = __instance.transform.position;
                // Cover of 0.5 or more counts as under a roof. If cover cannot be read, the bonus
                // still applies.
                if (VanillaSafeAccess.TryGetCoverForPoint(pos, 0.5f, out float cover, out bool underRoof)
                    && cover >= 0.5f) return;

                ZDO zdo = nview.GetZDO();
                long plantTime = zdo.GetLong(ZDOVars.s_plantTime, 0L);
                // A plant time of zero is treated as unset and left alone.
                if (plantTime == 0L) return;

                // Example: 5 s elapsed with multiplier 3 gives 10 s, which is 100,000,000 ticks.
                // The plant then reads 15 s older after 5 real seconds.
                double extraSeconds = dtReal * (multiplier - 1d);
                long refund = (long)(extraSeconds * System.TimeSpan.TicksPerSecond);
                zdo.Set(ZDOVars.s_plantTime, plantTime - refund);
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능6-비성장] '{__instance.name}' 처리 중 오류: {ex}");
            }
        }
    }
}
