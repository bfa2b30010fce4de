/*
 * Lets crafting and building draw materials from accessible containers around the player as well
 * as from the inventory. A short-lived snapshot of nearby containers is shared by the recipe and
 * piece requirement checks and by the requirement display. Consuming resources copies that
 * snapshot and invalidates it, then takes each material from the inventory first and from
 * containers second, widening the search once when a shortfall appears. Each patch hands back to
 * the game's own method when the feature is off, in the cases it does not cover, or on an
 * exception.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Tweaks
{
    // ========================================================================
    // 기능 16: 상자 재료 통합 — 주변 상자 스냅샷
    // ========================================================================

    /// <summary>
    /// 주변 상자 스캔 결과를 짧은 시간 유지한다. 보유 판정과 소모가 같은 스냅샷을 공유하고,
    /// 소모가 시작되면 무효화되어 다음 판정은 새로 스캔한다.
    /// </summary>
    internal static class Feature16_ContainerSnapshot
    {
        /// <summary>
        /// With this lifetime, a scan made at 10.0 s is reused by calls up to 12.5 s, and a call at
        /// 12.6 s scans again.
        /// </summary>
        private const float CacheLifetimeSeconds = 2.5f;

        /// <summary>
        /// The cache belongs to a single player, so a call for a different player always rescans.
        /// </summary>
        private static Player s_cachedPlayer;
        private static List<Container> s_cachedContainers;
        /// <summary>
        /// Negative infinity makes the age check fail until the first scan has happened.
        /// </summary>
        private static float s_cachedTime = float.NegativeInfinity;
        /// <summary>
        /// Set by MarkConsumed so the first call after a consumption rescans, even inside the
        /// lifetime.
        /// </summary>
        private static bool s_consumedSinceCache;

        public static List<Container> GetOrScan(Player player)
        {
            float now = Time.time;
            if (s_cachedPlayer == player && s_cachedContainers != null
                && !s_consumedSinceCache && now - s_cachedTime <= CacheLifetimeSeconds)
            {
                return s_cachedContainers;
            }

            // The helper's result is copied into a new list that becomes the cached snapshot,
            // scanned with the configured radius.
            s_cachedContainers = new List<Container>(ContainerAccessHelper.GetAccessibleContainers(player, TweaksConfig.CraftFromContainersRadius.Value));
            s_cachedPlayer = player;
            s_cachedTime = now;
            s_consumedSinceCache = false;
            return s_cachedContainers;
        }

        /// <summary>
        /// Called by the consume patch after it has taken its own copy of the snapshot.
        /// </summary>
        public static void MarkConsumed()
        {
            s_consumedSinceCache = true;
        }
    }

    // ========================================================================
    // 기능 16 — 제작 재료 보유 판정(Recipe)
    // ========================================================================

    [HarmonyPatch(typeof(Player), "HaveRequirementItems", new[] { typeof(Recipe), typeof(bool), typeof(int), typeof(int) })]
    internal static class Feature16_HaveRequirementItemsPatch
    {
        // Discover mode and the disabled feature go to the original; every other call is decided
        // here and the original is skipped.
        [HarmonyPrefix]
        private static bool Prefix(Player __instance, Recipe piece, bool discover, int qualityLevel, int amount, ref bool __result)
        {
            // 탐색 모드(discover)에서는 바닐라 판정을 그대로 쓴다.
            if (!TweaksConfig.CraftFromContainersEnabled.Value || discover)
            {
                return true;
            }

            try
            {
                CraftingStation currentStation = __instance.GetCurrentCraftingStation();
                Inventory inventory = __instance.GetInventory();
                List<Container> containers = Feature16_ContainerSnapshot.GetOrScan(__instance);

                // With m_requireOnlyOneIngredient, one sufficient ingredient is enough; otherwise
                // every counted ingredient must be covered.
                bool requireOnly = piece.m_requireOnlyOneIngredient;
                foreach (Piece.Requirement req in piece.m_resources)
                {
                    // 현재 제작대의 업그레이드 여부와 맞는 재료만 센다(제작대가 없으면 업그레이드용 재료는 제외).
                    if (!(currentStation != null && currentStation.m_upgrader == req.m_upgraderResource)
                        && !(currentStation == null && !req.m_upgraderResource))
                    {
                        continue;
                    }
                    if (!req.m_resItem)
                    {
                        continue;
                    }

                    // needed scales with amount, so 3 per craft at this quality with amount 2
                    // gives 6.
                    int needed = req.GetAmount(qualityLevel) * amount;
                    int available = 0;
                    int maxQuality = req.m_resItem.m_itemData.m_shared.m_maxQuality;
                    string itemName = req.m_resItem.m_itemData.m_shared.m_name;
                    // Each quality from 1 to maxQuality is counted separately and the best one
                    // wins, without adding qualities together. With inventory 2 and containers 5
                    // at quality 1, and 1 and 0 at quality 2, available is 7.
                    for (int i = 1; i <= maxQuality; i++)
                    {
                        // 품질별로 인벤토리와 상자의 합계를 세어 가장 많은 값을 쓴다.
                        int invCount = inventory.CountItems(itemName, i, true);
                        int boxCount = ContainerAccessHelper.SumContainerCount(containers, itemName, i);
                        int count = invCount + boxCount;
                        if (count > available)
                        {
                            available = count;
                        }
                    }

                    if (requireOnly) // 하나만 필요: 하나라도 충분하면 통과
                    {
                        if (available >= needed)
                        {
                            __result = true;
                            return false;
                        }
                    }
                    else // 모두 필요: 하나라도 부족하면 즉시 false
                    {
                        if (available < needed)
                        {
                            __result = false;
                            return false;
                        }
                    }
                }

                // Reaching here means no early return. For require-one that means no ingredient
                // sufficed, so the result is false; for require-all every counted ingredient did,
                // so it is true. An empty list gives true for require-all and false for
                // require-one.
                __result = !requireOnly;
                return false;
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능16-상자재료] 재료 보유 판정(Recipe) 중 오류: {ex}");
                // On an exception the original check runs instead.
                return true;
            }
        }
    }

    // ========================================================================
    // 기능 16 — 건설 재료 보유 판정(Piece)
    // ========================================================================

    [HarmonyPatch(typeof(Player), "HaveRequirements", new[] { typeof(Piece), typeof(Player.RequirementMode) })]
    internal static class Feature16_HaveRequirementsPiecePatch
    {
        [HarmonyPrefix]
        private static bool Prefix(Player __instance, Piece piece, Player.RequirementMode mode, ref bool __result)
        {
            // Only CanBuild mode is handled here; every other requirement mode goes to the
            // original method.
            if (!TweaksConfig.CraftFromContainersEnabled.Value || mode != Player.RequirementMode.CanBuild)
            {
                return true;
            }

            try
            {
                // 제작대·DLC·자유건설 조건을 재료 판정보다 먼저 본다.
                if (piece.m_craftingStation && !CraftingStation.HaveBuildStationInRange(piece.m_craftingStation.m_name, __instance.transform.position)
                    && !ZoneSystem.instance.GetGlobalKey(GlobalKeys.NoWorkbench))
                {
                    __result = false;
                    return false;
                }
                if (piece.m_dlc.Length > 0 && !DLCMan.instance.IsDLCInstalled(piece.m_dlc))
                {
                    __result = false;
                    return false;
                }
                // When the piece's free-build global key is set, the piece passes without any
                // material check.
                if (ZoneSystem.instance.GetGlobalKey(piece.FreeBuildKey()))
                {
                    __result = true;
                    return false;
                }

                Inventory inventory = __instance.GetInventory();
                List<Container> containers = Feature16_ContainerSnapshot.GetOrScan(__instance);
                // Each requirement with an item and a positive amount must be covered by inventory
                // plus container totals across all qualities; the first one short fails the check.
                foreach (Piece.Requirement req in piece.m_resources)
                {
                    // 품질 무관(-1) 합계로 판정한다.
                    if (!req.m_resItem || req.m_amount <= 0)
                    {
                        continue;
                    }
                    string itemName = req.m_resItem.m_itemData.m_shared.m_name;
                    int available = inventory.CountItems(itemName, -1, true) + ContainerAccessHelper.SumContainerCount(containers, itemName, -1);
                    if (available < req.m_amount)
                    {
                        __result = false;
                        return false;
                    }
                }

                __result = true;
                return false;
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능16-상자재료] 재료 보유 판정(Piece) 중 오류: {ex}");
                return true;
            }
        }
    }

    // ========================================================================
    // 기능 16 — 재료 소모(인벤토리 → 상자 순)
    // ========================================================================

    [HarmonyPatch(typeof(Player), "ConsumeResources")]
    internal static class Feature16_ConsumeResourcesPatch
    {
        // 소모 시 부족하면 판정 반경보다 이만큼 넓혀 상자를 한 번 더 찾는다.
        private const float ConsumeRadiusMargin = 5f;

        [HarmonyPrefix]
        private static bool Prefix(Player __instance, Piece.Requirement[] requirements, int qualityLevel, int itemQuality, int multiplier)
        {
            // Under the no-cost cheat the original runs instead.
            if (!TweaksConfig.CraftFromContainersEnabled.Value || __instance.NoCostCheat())
            {
                return true;
            }

            try
            {
                CraftingStation currentStation = __instance.GetCurrentCraftingStation();
                Inventory inventory = __instance.GetInventory();
                // 판정에서 쓰던 스냅샷을 복사해 쓰고, 다음 판정부터는 새로 스캔하도록 무효화한다.
                List<Container> containers = new List<Container>(Feature16_ContainerSnapshot.GetOrScan(__instance));
                // Invalidating before anything is removed makes the next requirement check rescan
                // and see the reduced counts.
                Feature16_ContainerSnapshot.MarkConsumed();

                // ── (1) 필요량 계산: 인벤토리 몫을 먼저 잡고, 부족하면 반경을 넓혀 한 번 더 찾는다 ──
                bool rescanned = false;

                // Each queue entry holds the requirement, its total needed and the share the
                // inventory will supply.
                List<(Piece.Requirement req, int needed, int invPart)> queue = new List<(Piece.Requirement, int, int)>();
                bool anyShortage = false;
                foreach (Piece.Requirement req in requirements)
                {
                    if (!(currentStation != null && currentStation.m_upgrader == req.m_upgraderResource)
                        && !(currentStation == null && !req.m_upgraderResource))
                    { continue; }
                    if (!req.m_resItem)
                    { continue; }
                    int needed = req.GetAmount(qualityLevel) * multiplier;
                    if (needed > 0)
                    {
                        string itemName = req.m_resItem.m_itemData.m_shared.m_name;
                        int invCount = inventory.CountItems(itemName, itemQuality, true);
                        int invPart = Mathf.Min(invCount, needed);
                        int boxCount = ContainerAccessHelper.SumContainerCount(containers, itemName, itemQuality);
                        // The inventory share is taken first, then the containers cover up to the
                        // rest. With needed 10, inventory 4 and containers 3, invPart is 4 and
                        // shortage = 10 − 4 − min(3, 6) = 3.
                        int shortage = needed - invPart - Mathf.Min(boxCount, needed - invPart);
                        // Only the first shortage triggers the wider scan. The containers it adds
                        // stay in the working list for later requirements, but a later shortage
                        // does not rescan again.
                        if (shortage > 0 && !rescanned)
                        {
                            rescanned = true;
                            // A configured radius of 20 becomes 25 for this scan.
                            float widerRadius = TweaksConfig.CraftFromContainersRadius.Value + ConsumeRadiusMargin;
                            foreach (Container container in ContainerAccessHelper.GetAccessibleContainers(__instance, widerRadius))
                            {
                                if (!containers.Contains(container))
                                {
                                    containers.Add(container);
                                }
                            }
                            boxCount = ContainerAccessHelper.SumContainerCount(containers, itemName, itemQuality);
                            shortage = needed - invPart - Mathf.Min(boxCount, needed - invPart);
                        }
                        if (shortage > 0)
                        {
                            anyShortage = true;
                            Plugin.Log.LogError($"[Tweaks:기능16-상자재료] '{itemName}' {shortage}개 부족 — 판정 시점과 소모 시점의 수량이 어긋남(여유 마진 반경으로도 못 채움). 이번 소모는 중단하지 못하고 가능한 만큼만 차감됨에 유의.");
                        }
                        // Requirements are queued even when short, so whatever can be taken still
                        // is.
                        queue.Add((req, needed, invPart));
                    }
                }

                // (2) 부족 경고 — 소모는 가능한 만큼 진행한다.
                if (anyShortage)
                {
                    __instance.Message(MessageHud.MessageType.Center, "$msg_missingrequirement", 0, null, false);
                }

                // (3) 실제 소모 — 인벤토리 몫을 먼저 빼고 나머지를 상자에서 뺀다.
                foreach ((Piece.Requirement req, int needed, int invPart) entry in queue)
                {
                    string itemName = entry.req.m_resItem.m_itemData.m_shared.m_name;
                    if (entry.invPart > 0)
                    {
                        // Removal uses the same itemQuality that the counting above used.
                        inventory.RemoveItem(itemName, entry.invPart, itemQuality, true);
                    }
                    int left = entry.needed - entry.invPart;

                    if (left > 0)
                    {
                        // ConsumeFromContainers returns how many it took, and any remainder after
                        // that is only logged.
                        int taken = ContainerAccessHelper.ConsumeFromContainers(containers, itemName, itemQuality, left);
                        left -= taken;
                        if (left > 0)
                        {
                            Plugin.Log.LogWarning($"[Tweaks:기능16-상자재료] '{itemName}' {left}개를 끝내 채우지 못하고 소모를 마침.");
                        }
                    }
                }
                // The original is skipped once this prefix finishes, even after a shortage.
                return false;
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능16-상자재료] 재료 소모 중 오류: {ex}");
                return true;
            }
        }
    }

    // ========================================================================
    // 기능 16 — 요구 재료 칸의 합산 수량 표시
    // ========================================================================

    /// <summary>
    /// 요구 재료 칸에 인벤토리와 주변 상자의 합산 수량을 "필요/보유"로 표시하고,
    /// 부족하면 빨강·흰색으로 깜빡이게 한다.
    /// </summary>
    [HarmonyPatch(typeof(InventoryGui), "SetupRequirement")]
    internal static class Feature16_SetupRequirementHintPatch
    {
        /// <summary>
        /// Runs after the game has filled the requirement element, then overwrites its amount text.
        /// </summary>
        [HarmonyPostfix]
        private static void Postfix(Transform elementRoot, Piece.Requirement req, Player player, bool craft, int quality, int craftMultiplier)
        {
            if (!TweaksConfig.CraftFromContainersEnabled.Value || !TweaksConfig.CraftFromContainersShowCombinedCount.Value || req.m_resItem == null)
            {
                return;
            }

            try
            {
                string itemName = req.m_resItem.m_itemData.m_shared.m_name;
                int needed = req.GetAmount(quality) * craftMultiplier;
                // Requirements that need nothing at this quality keep the game's own text.
                if (needed <= 0)
                {
                    return;
                }

                // 품질 무관(-1) 합계 — 보유 판정과 같은 기준
                int invTotal = player.GetInventory().CountItems(itemName, -1, true);
                // The shared snapshot is used, so rows drawn again within the cache lifetime do
                // not rescan.
                List<Container> containers = Feature16_ContainerSnapshot.GetOrScan(player);
                int boxTotal = ContainerAccessHelper.SumContainerCount(containers, itemName, -1);
                int combined = invTotal + boxTotal;

                // A child named res_amount with a TMP_Text is expected; if it is missing, the
                // exception is caught and logged.
                TMP_Text amountText = elementRoot.Find("res_amount").GetComponent<TMP_Text>();
                amountText.text = $"{needed}/{combined}";
                // 부족하면 빨강·흰색으로 깜빡인다.
                amountText.color = combined >= needed
                    ? Color.white
                    : (Mathf.Sin(Time.time * 10f) > 0f ? Color.red : Color.white);
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능16-상자재료] 요구 재료 표시 보정 중 오류: {ex}");
            }
        }
    }
}
