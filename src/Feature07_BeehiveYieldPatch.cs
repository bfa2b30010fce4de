using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 기능7 - 작물이 다 자라 수확물로 바뀔 때 해당 ZDO에 작물 표식을 남긴다.
    /// </summary>
    [HarmonyPatch(typeof(Plant), "Grow")]
    internal static class Feature07_MarkGrownCropPatch
    {
        /// <summary>
        /// This key is shared with the pick patch below; the two must stay identical.
        /// </summary>
        internal const string IsCropZdoKey = "TweaksIsCrop";

        [HarmonyPostfix]
        private static void Postfix(GameObject __result)
        {
            if (__result == null) return;
            try
            {
                // Only the first ZNetView found under the grown object is marked.
                ZNetView primary = __result.GetComponentInChildren<ZNetView>();
                if (primary != null && primary.IsValid())
                {
                    // The mark is stored on the ZDO, so it stays with the networked object.
                    primary.GetZDO().Set(IsCropZdoKey, true);
                }
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능7-벌집산출] 작물 표식 처리 중 오류: {ex}");
            }
        }
    }

    /// <summary>
    /// 기능7 - 표식이 있는 작물을 벌집 근처에서 수확하면 확률적으로 수확물을 추가로 떨어뜨린다.
    /// </summary>
    [HarmonyPatch(typeof(Pickable), "RPC_Pick")]
    internal static class Feature07_BeehiveYieldPatch
    {
        private const string IsCropKey = Feature07_MarkGrownCropPatch.IsCropZdoKey;

        [HarmonyPostfix]
        private static void Postfix(Pickable __instance)
        {
            if (!TweaksConfig.BeehiveYieldEnabled.Value) return;
            try
            {
                Traverse t = Traverse.Create(__instance);
                ZNetView nview = t.Field("m_nview").GetValue<ZNetView>();
                // Only the owner rolls for a bonus, so one pick gets a single roll.
                if (nview == null || !nview.IsValid() || !nview.IsOwner()) return;
                if (!nview.GetZDO().GetBool(IsCropKey, false)) return;
                if (!HasNearbyBeehive(__instance.transform.position, TweaksConfig.BeehiveYieldRadius.Value)) return;
                // Random.value lies in [0,1]. A chance of 0.25 gives a bonus on about a quarter of
                // picks, a chance of 1 or more always gives one, and a chance of 0 or less almost
                // never does.
                if (Random.value > TweaksConfig.BeehiveYieldChance.Value) return;

                int bonus = TweaksConfig.BeehiveYieldBonusAmount.Value;
                if (bonus <= 0 || __instance.m_itemPrefab == null) return;

                // Drop is invoked by reflection with the prefab, 0 and the bonus count.
                t.Method("Drop", new object[] { __instance.m_itemPrefab, 0, bonus }).GetValue();
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능7-벌집산출] '{__instance.name}' 처리 중 오류: {ex}");
            }
        }

        private static bool HasNearbyBeehive(Vector3 position, float radius)
        {
            // This allocates a new array on each pick. Any collider with a Beehive on itself or a
            // parent counts.
            Collider[] nearby = Physics.OverlapSphere(position, radius);
            for (int i = 0; i < nearby.Length; i++)
            {
                Collider col = nearby[i];
                if (col.GetComponentInParent<Beehive>() != null) return true;
            }
            return false;
        }
    }
}
