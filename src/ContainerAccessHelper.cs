using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 반경 내 보관 용기를 찾고(접근 판정 포함), 그 중 하나라도 가져가거나
    /// 소비할 때 소유권을 확보하며, 여러 용기의 재료를 합산하는 헬퍼.
    /// </summary>
    internal static class ContainerAccessHelper
    {
        /// <summary>
        /// Looked up once for the whole type. If the lookup fails this stays null, and IsAccessible
        /// then skips the per-player check.
        /// </summary>
        private static readonly MethodInfo s_containerCheckAccess = BuildCheckAccessMethod();

        /// <summary>
        /// These buffers are static and shared by every call, so calls must not overlap. At most
        /// 256 colliders are seen; any further hits in range are dropped.
        /// </summary>
        private static readonly Collider[] s_overlapBuffer = new Collider[256];
        private static readonly HashSet<Container> s_seen = new HashSet<Container>();
        private static readonly List<Container> s_result = new List<Container>();

        /// <summary>
        /// Only the first failure is logged, so an exception repeating on every call does not flood
        /// the log.
        /// </summary>
        private static bool s_loggedCheckAccessFailure;

        private static MethodInfo BuildCheckAccessMethod()
        {
            try
            {
                return AccessTools.Method(typeof(Container), "CheckAccess", new[] { typeof(long) });
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:상자접근] Container.CheckAccess 확보 실패: {ex}");
                return null;
            }
        }

        /// <summary>
        /// OverlapSphere로 반경 내 Container를 찾고 접근 판정까지 마친 목록.
        /// 반환 리스트는 매 호출마다 재사용되는 버퍼이므로 호출자는 보관하지 않는다.
        /// </summary>
        public static List<Container> GetAccessibleContainers(Player player, float radius)
        {
            s_seen.Clear();
            s_result.Clear();

            // A negative radius is clamped to zero. The count never exceeds the buffer length.
            int count = Physics.OverlapSphereNonAlloc(player.transform.position, Mathf.Max(0f, radius), s_overlapBuffer);
            for (int i = 0; i < count; i++)
            {
                Collider col = s_overlapBuffer[i];
                if (col == null) continue;

                Container c = col.GetComponentInParent<Container>();
                // A container with several colliders is hit once per collider; the set keeps it to
                // a single entry.
                if (c == null || !s_seen.Add(c)) continue;

                if (IsAccessible(c, player))
                {
                    s_result.Add(c);
                }
            }

            return s_result;
        }

        private static bool IsAccessible(Container container, Player player)
        {
            try
            {
                ZNetView nview = container.GetComponent<ZNetView>();
                if (nview == null || !nview.IsValid()) return false;
                if (container.IsInUse()) return false;

                // The guard stone test runs only for containers that ask for it, at their own
                // position with radius 0.
                if (container.m_checkGuardStone
                    && !PrivateArea.CheckAccess(container.transform.position, 0f, false, false))
                {
                    return false;
                }

                if (s_containerCheckAccess != null)
                {
                    long playerId = Game.instance.GetPlayerProfile().GetPlayerID();
                    // A null or non-bool result is treated as allowed; only an explicit false
                    // denies access.
                    if (s_containerCheckAccess.Invoke(container, new object[] { playerId }) is bool allowed && !allowed)
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (System.Exception ex)
            {
                if (!s_loggedCheckAccessFailure)
                {
                    s_loggedCheckAccessFailure = true;
                    Plugin.Log.LogError($"[Tweaks:상자접근] 접근 판정 중 오류: {ex}");
                }
                // Any exception counts as not accessible.
                return false;
            }
        }

        /// <summary>
        /// 인벤토리 접근/소비 전 소유권을 확보한다.
        /// </summary>
        public static void ClaimOwnership(Container container)
        {
            try
            {
                // Ownership is claimed only when not already held. Errors are logged and not
                // thrown, so the caller's consumption still goes ahead.
                if (!container.IsOwner())
                {
                    ZNetView nview = container.GetComponent<ZNetView>();
                    if (nview != null && nview.IsValid()) nview.ClaimOwnership();
                }
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:상자접근] 소유권 이전 중 오류: {ex}");
            }
        }

        /// <summary>
        /// An empty list gives 0.
        /// </summary>
        public static int SumContainerCount(List<Container> containers, string itemName, int quality = -1)
        {
            int total = 0;
            foreach (Container c in containers)
                total += c.GetInventory().CountItems(itemName, quality, true);
            return total;
        }

        /// <summary>
        /// 용기 목록을 순서대로 돌며 amount만큼 소비한다. 실제 소비한 개수를 돌려준다.
        /// </summary>
        public static int ConsumeFromContainers(List<Container> containers, string itemName, int quality, int amount)
        {
            int remaining = amount;
            foreach (Container c in containers)
            {
                // Containers are drained in list order, so earlier ones empty first. Example:
                // amount 10 and containers holding 4 and 8 take 4 then 6 and return 10. A short
                // total returns less than amount, and an amount of zero or less returns 0.
                if (remaining <= 0) break;

                Inventory inv = c.GetInventory();
                int available = inv.CountItems(itemName, quality, true);
                if (available <= 0) continue;

                int take = Mathf.Min(available, remaining);
                // Ownership is claimed only for containers that actually give items.
                ClaimOwnership(c);
                inv.RemoveItem(itemName, take, quality, true);
                remaining -= take;
            }
            return amount - remaining;
        }
    }
}
