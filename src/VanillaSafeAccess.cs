using System;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>vanilla 비공개 정적 메서드·필드 접근 — 리플렉션을 여기로 모아, 실제 멤버에 오류가 났을 때 한 지점만 보면 되게 한다</summary>
    internal static class VanillaSafeAccess
    {
        private static bool s_loggedFailure;

        /// <summary>Cover.GetCoverForPoint(Vector3, out float, out bool, float) — (cover, underRoof) 메서드의 엔티티</summary>
        private static readonly MethodInfo s_getCoverForPoint = BuildGetCoverForPoint();

        /// <summary>
        /// Resolved once at type initialization. A null result makes every TryGetCoverForPoint call
        /// return false without reflection.
        /// </summary>
        private static MethodInfo BuildGetCoverForPoint()
        {
            try
            {
                Type coverType = AccessTools.TypeByName("Cover");
                return coverType == null
                    ? null
                    : AccessTools.Method(coverType, "GetCoverForPoint");
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:VanillaSafeAccess] Cover.GetCoverForPoint 확보 실패: {ex}");
                return null;
            }
        }

        /// <summary>지정 지점의 덮임 정도·지붕 여부 — 이 한 재료로 '비를 맞는지'와 '벌집이 덮였는지'를 표현한다(삼각형 스캔이라 부담이 커 호출 주기를 따로 제한하는 것은 각 호출부의 책임)</summary>
        public static bool TryGetCoverForPoint(Vector3 point, float radius, out float coverRatio, out bool underRoof)
        {
            coverRatio = 0f;
            underRoof = false;
            if (s_getCoverForPoint == null)
                return false;
            try
            {
                // Slots 1 and 2 are out parameters. Invoke writes the results back into the array,
                // and they are read after the call.
                object[] args = { point, 0f, false, radius };
                s_getCoverForPoint.Invoke(null, args);
                coverRatio = (float)args[1];
                underRoof = (bool)args[2];
                return true;
            }
            catch (Exception ex)
            {
                // Only the first call failure is logged, so repeated calls do not flood the log.
                if (!s_loggedFailure)
                {
                    s_loggedFailure = true;
                    Plugin.Log.LogError($"[Tweaks:VanillaSafeAccess] Cover.GetCoverForPoint 호출 실패: {ex}");
                }
                return false;
            }
        }
    }
}
