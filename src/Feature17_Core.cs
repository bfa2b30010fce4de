/*
 * Inserts ore or fuel into a smelter one unit at a time through the device's own add switch, and
 * builds the hover hint line that offers this. HasRemainingCapacity gates both AppendHint and the
 * insert loop. Stock is counted in the player's inventory plus nearby chests when
 * IncludeContainers is on. DoBulkInsert only inserts from the inventory, so when Interact fails it
 * moves one matching item from a chest into the inventory and tries again.
 */
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>기능17 — 제련 기기 일괄 투입. Switch.Interact(공개 API) 연타로 1개씩 투입하고, 부족분은 주변 상자에서 Inventory.RemoveOneItem으로 1개씩 끌어온다</summary>
    internal static class Feature17_Core
    {
        /// <summary>안내 줄을 붙일지의 전체 판정</summary>
        public static void AppendHint(Smelter smelter, bool isOre, ref string result)
        {
            var player = Player.m_localPlayer;
            if (player == null)
                return;
            // No hint while the device is full, so the line goes away once one more unit would not
            // fit.
            if (!HasRemainingCapacity(smelter, isOre))
                return;
            if (!TryPickItem(player, smelter, isOre,
                    out var itemName, out var invCount, out var containerCount))
                return;
            if (invCount + containerCount <= 0)
                return;
            // The key label is read from the setting on every hover, not cached.
            string key = TweaksConfig.BulkInsertShortcut.Value.ToString();
            string localized = Localization.instance.Localize(itemName);
            result += $"\n[<color=yellow><b>{key}</b></color>] 일괄 투입: {localized} (인벤 {invCount} + 상자 {containerCount})";
        }

        /// <summary>투입 가능 여부(잔여 용량)를 확인</summary>
        public static bool HasRemainingCapacity(Smelter smelter, bool isOre)
        {
            try
            {
                if (isOre)
                {
                    // Ore room compares the private queue count with m_maxOre: with a cap of 10, a
                    // queue of 9 still passes and a queue of 10 does not.
                    int queue = HoverReflect.CallPrivate<int>(smelter, "GetQueueSize");
                    return queue < smelter.m_maxOre;
                }
                float fuel = HoverReflect.CallPrivate<float>(smelter, "GetFuel");
                // Fuel needs room for one whole unit: with m_maxFuel 10, fuel 9 passes and fuel
                // 9.5 fails.
                return fuel <= smelter.m_maxFuel - 1f;
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능17-일괄투입] 잔여 용량 확인 중 오류: {ex}");
                // A failed reflective call counts as full, which hides the hint and ends the
                // insert loop on its first pass.
                return false;
            }
        }

        /// <summary>투입 가능한 아이템 이름과 인벤토리·상자 양측 보유량을 돌려준다</summary>
        private static bool TryPickItem(Player player, Smelter smelter, bool isOre,
            out string itemName, out int invCount, out int containerCount)
        {
            itemName = null;
            invCount = 0;
            containerCount = 0;
            // Null when containers are excluded, and both branches then use 0 for chests without
            // searching.
            var containers = TweaksConfig.BulkInsertIncludeContainers.Value
                ? ContainerAccessHelper.GetAccessibleContainers(player,
                    TweaksConfig.CraftFromContainersRadius.Value)
                : null;
            if (isOre)
            {
                // Conversions are tried in list order and the first input with any stock wins, so
                // the hint names only one item.
                foreach (var conversion in smelter.m_conversion)
                {
                    if (conversion.m_from == null) continue;
                    string name = conversion.m_from.m_itemData.m_shared.m_name;
                    int inv = player.GetInventory().CountItems(name);
                    int con = containers != null ? ContainerAccessHelper.SumContainerCount(containers, name) : 0;
                    if (inv + con <= 0) continue;
                    itemName = name; invCount = inv; containerCount = con;
                    return true;
                }
                return false;
            }
            if (smelter.m_fuelItem == null) return false;
            string fuel = smelter.m_fuelItem.m_itemData.m_shared.m_name;
            invCount = player.GetInventory().CountItems(fuel);
            containerCount = containers != null ? ContainerAccessHelper.SumContainerCount(containers, fuel) : 0;
            itemName = fuel;
            return invCount + containerCount > 0;
        }

        /// <summary>Switch.Interact를 반복해 부족해질 때까지 투입 — 인벤토리 중심으로 동작하므로, 실패하면 상자에서 인벤토리로 1개씩 끌어와 재시도하는 방식으로 상자도 합산한다(반복 상한으로 무한 루프 방지)</summary>
        public static void DoBulkInsert(Smelter smelter, bool isOre, Player player)
        {
            if (smelter == null) return;
            var sw = isOre ? smelter.m_addOreSwitch : smelter.m_addWoodSwitch;
            if (sw == null) return;
            int count = 0;
            // Caps the loop at 999 passes. Each pass inserts one unit or pulls one item, so one
            // key press moves at most 999 units.
            int guard = 999;
            while (guard-- > 0)
            {
                if (!HasRemainingCapacity(smelter, isOre)) break;
                // A success goes straight back to the capacity check, so chests are used only
                // after Interact stops succeeding.
                if (sw.Interact(player, false, false))
                {
                    count++;
                    continue;
                }
                if (!TweaksConfig.BulkInsertIncludeContainers.Value) break;
                // A pulled item is not counted here. The next pass's Interact inserts it, and the
                // loop ends when nothing can be pulled.
                if (!TryPullOneItemFromContainers(player, smelter, isOre)) break;
            }
            if (count > 0)
                player.Message(MessageHud.MessageType.Center, $"일괄 투입 완료: {count}개");
        }

        /// <summary>주변 상자에서 투입 가능한 아이템 1개를 꺼내 인벤토리에 넣는다. 실제로 꺼낸 경우에만 true</summary>
        private static bool TryPullOneItemFromContainers(Player player, Smelter smelter, bool isOre)
        {
            var names = new List<string>();
            if (isOre)
            {
                foreach (var conversion in smelter.m_conversion)
                {
                    if (conversion.m_from != null)
                        names.Add(conversion.m_from.m_itemData.m_shared.m_name);
                }
            }
            else if (smelter.m_fuelItem != null)
            {
                names.Add(smelter.m_fuelItem.m_itemData.m_shared.m_name);
            }
            if (names.Count == 0) return false;
            var containers = ContainerAccessHelper.GetAccessibleContainers(player,
                TweaksConfig.CraftFromContainersRadius.Value);
            // Chests are searched in the order returned, and the first one holding any listed name
            // supplies the item.
            foreach (var cont in containers)
            {
                var inv = cont.GetInventory();
                foreach (var name in names)
                {
                    if (inv.CountItems(name) <= 0) continue;
                    var srcItem = inv.GetItem(name);
                    if (srcItem == null) continue;
                    // A one-item copy is added first and the chest loses one only after the add
                    // succeeds, so a full inventory leaves the chest untouched.
                    var movedClone = srcItem.Clone();
                    movedClone.m_stack = 1;
                    if (!player.GetInventory().AddItem(movedClone))
                        return false;
                    ContainerAccessHelper.ClaimOwnership(cont);
                    inv.RemoveOneItem(srcItem);
                    return true;
                }
            }
            return false;
        }
    }
}
