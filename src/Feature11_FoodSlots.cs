/*
 * Replaces the player's eat action with one that allows a configured number of foods at once
 * (never fewer than 3), and widens the HUD to match. The eat prefix refreshes a food with the same
 * name only when it can be eaten again, fills a free slot otherwise, and when every slot is full
 * overwrites the re-eatable food with the least time left. After each change it calls the game's
 * UpdateFood through reflection with a forced update. The HUD postfix clones the last food bar and
 * the last icon/time slot after Hud.Awake and swaps in longer bar, icon and time arrays. Both
 * patches leave the game's behaviour alone when disabled, and the eat prefix also hands back to
 * the original method on an exception.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Tweaks
{
    /// <summary>
    /// 기능 11: 음식 슬롯 확장 — EatFood를 대체해 설정값(최소 3)만큼 음식을 동시에 먹을 수 있게 한다.
    /// 같은 음식은 다시 먹을 수 있을 때만 갱신하고, 슬롯이 모두 차면 다시 먹을 수 있는 음식 중
    /// 남은 시간이 가장 짧은 것을 대체한다.
    /// </summary>
    [HarmonyPatch(typeof(Player), "EatFood")]
    internal static class Feature11_EatFoodPatch
    {
        /// <summary>
        /// Returning false skips the original EatFood, and __result then carries the outcome this
        /// prefix decided; returning true lets the original run with the game's default slots.
        /// </summary>
        [HarmonyPrefix]
        private static bool Prefix(Player __instance, ItemDrop.ItemData item, ref bool __result)
        {
            if (!TweaksConfig.FoodSlotsEnabled.Value)
            {
                return true;
            }

            try
            {
                // The game's own eligibility check comes first; if it refuses, the original is
                // skipped and the eat fails without touching any slot.
                if (!__instance.CanEat(item, false))
                {
                    __result = false;
                    return false;
                }

                // The slot count is clamped to at least 3, so a configured 0 or 1 still gives 3
                // slots, while 5 gives 5.
                int max = Mathf.Max(3,
                    TweaksConfig.FoodSlotsCount.Value);

                // The center message lists only nonzero stats; health 20, stamina 10 and eitr 0
                // give " +20 $item_food_health  +10 $item_food_stamina ", and the $ tokens are
                // passed to Message as they are.
                string msg = "";
                if (item.m_shared.m_food > 0f)
                {
                    msg = msg + " +" + item.m_shared.m_food.ToString() + " $item_food_health ";
                }
                if (item.m_shared.m_foodStamina > 0f)
                {
                    msg = msg + " +" + item.m_shared.m_foodStamina.ToString() + " $item_food_stamina ";
                }
                if (item.m_shared.m_foodEitr > 0f)
                {
                    msg = msg + " +" + item.m_shared.m_foodEitr.ToString() + " $item_food_eitr ";
                }
                __instance.Message(MessageHud.MessageType.Center, msg, 0, null, false);

                // Foods are matched by shared item name, so the first entry with the same name
                // decides the outcome and the method returns either way inside the loop.
                List<Player.Food> foods = __instance.GetFoods();
                foreach (Player.Food food in foods)
                {
                    if (food.m_item.m_shared.m_name == item.m_shared.m_name)
                    {
                        // A match that can be eaten again is reset to the item's full burn time
                        // and stats, counted in both the player stat and the profile stat, and
                        // reported as success. A match that cannot be eaten again is refused and
                        // left untouched.
                        if (food.CanEatAgain())
                        {
                            food.m_time = item.m_shared.m_foodBurnTime;
                            food.m_health = item.m_shared.m_food;
                            food.m_stamina = item.m_shared.m_foodStamina;
                            food.m_eitr = item.m_shared.m_foodEitr;
                            Game.instance.IncrementPlayerStat(PlayerStatType.FoodEaten, 1f, false);
                            Game.instance.GetPlayerProfile().IncrementStatFoodEaten(item.m_shared.m_name, 1f, item.m_cheated);
                            InvokeVanillaUpdateFood(__instance);
                            __result = true;
                            return false;
                        }
                        __result = false;
                        return false;
                    }
                }

                // With a free slot the new food is appended to the list GetFoods returned. Its
                // m_name takes the drop prefab name, while the matching above compares the shared
                // name.
                if (foods.Count < max)
                {
                    // 신규 슬롯 채움
                    Player.Food newFood = new Player.Food
                    {
                        m_name = item.m_dropPrefab.name,
                        m_item = item,
                        m_time = item.m_shared.m_foodBurnTime,
                        m_health = item.m_shared.m_food,
                        m_stamina = item.m_shared.m_foodStamina,
                        m_eitr = item.m_shared.m_foodEitr
                    };
                    foods.Add(newFood);
                    Game.instance.IncrementPlayerStat(PlayerStatType.FoodEaten, 1f, false);
                    Game.instance.GetPlayerProfile().IncrementStatFoodEaten(item.m_shared.m_name, 1f, item.m_cheated);
                    InvokeVanillaUpdateFood(__instance);
                    __result = true;
                    return false;
                }

                // 슬롯이 모두 찼을 때 다시 먹을 수 있는 음식 중 남은 시간이 가장 짧은 것을 대체
                Player.Food mostDepleted = GetMostDepletedFood(foods);
                // Null means every slot holds food that cannot be eaten again yet, so a full set
                // of fresh foods refuses the new item.
                if (mostDepleted != null)
                {
                    mostDepleted.m_name = item.m_dropPrefab.name;
                    mostDepleted.m_item = item;
                    mostDepleted.m_time = item.m_shared.m_foodBurnTime;
                    mostDepleted.m_health = item.m_shared.m_food;
                    mostDepleted.m_stamina = item.m_shared.m_foodStamina;
                    mostDepleted.m_eitr = item.m_shared.m_foodEitr;
                    Game.instance.IncrementPlayerStat(PlayerStatType.FoodEaten, 1f, false);
                    Game.instance.GetPlayerProfile().IncrementStatFoodEaten(item.m_shared.m_name, 1f, item.m_cheated);
                    InvokeVanillaUpdateFood(__instance);
                    __result = true;
                    return false;
                }

                __result = false;
                return false;
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and the original EatFood runs as the
                // fallback.
                Plugin.Log.LogError($"[Tweaks:기능11-음식슬롯] EatFood 처리 중 오류: {ex}");
                return true;
            }
        }

        /// <summary>
        /// Linear scan that keeps the re-eatable food with the smallest m_time. The strict
        /// less-than keeps the earlier entry on ties, so times 40, 15, 15 pick the first 15. Foods
        /// that cannot be eaten again are never chosen, and the result is null when none qualifies.
        /// </summary>
        private static Player.Food GetMostDepletedFood(List<Player.Food> foods)
        {
            Player.Food result = null;
            foreach (Player.Food food in foods)
            {
                if (food.CanEatAgain() && (result == null || food.m_time < result.m_time))
                {
                    result = food;
                }
            }
            return result;
        }

        // 바닐라 UpdateFood(dt = 0, forceUpdate = true)를 리플렉션으로 호출해 변경을 바로 반영한다.
        private static void InvokeVanillaUpdateFood(Player player)
        {
            // The method is looked up by name on every call and invoked with dt 0 and forceUpdate
            // true. With forceUpdate set, the smooth-regen postfix on UpdateFood returns early, so
            // this call adds nothing to its per-player accumulator.
            MethodInfo update = AccessTools.Method(typeof(Player), "UpdateFood");
            update.Invoke(player, new object[] { 0f, true });
        }
    }

    /// <summary>
    /// 기능 11의 HUD 확장: Hud.Awake 직후 마지막 음식 칸(바·아이콘·시간)을 복제해
    /// 설정 슬롯 수만큼 칸을 늘린다.
    /// </summary>
    [HarmonyPatch(typeof(Hud), "Awake")]
    internal static class Feature11_HudFoodSlotsPatch
    {
        /// <summary>
        /// Runs after Hud.Awake, so the food bar, icon and time arrays already hold the scene's own
        /// slots before they are extended.
        /// </summary>
        [HarmonyPostfix]
        private static void Postfix(Hud __instance)
        {
            if (!TweaksConfig.FoodSlotsEnabled.Value)
            {
                return;
            }

            try
            {
                // At least two existing slots are needed to measure spacing, and nothing happens
                // if the config asks for no more than exist; 3 existing with max 3 returns here.
                int oldCount = __instance.m_foodBars?.Length ?? 0;
                int max = Mathf.Max(3,
                    TweaksConfig.FoodSlotsCount.Value);
                if (oldCount < 2 || max <= oldCount)
                {
                    return;
                }

                // 템플릿 = 마지막 칸.
                Image template = __instance.m_foodBars[oldCount - 1];
                // The icon and time text of the last slot serve as templates, and their parent
                // slot object is the one cloned below.
                Image iconComponent = __instance.m_foodIcons[oldCount - 1];
                TMP_Text timeComponent = __instance.m_foodTime[oldCount - 1];

                // 아이콘과 시간은 같은 칸 오브젝트의 자식이어야 한다.
                Transform firstSlot = __instance.m_foodIcons[0].transform.parent;
                // The first, second and last slots must each hold their icon and time text
                // directly under one parent, because whole slots are cloned and their children are
                // found again by relative path.
                Transform secondSlot = __instance.m_foodIcons[1].transform.parent;
                Transform slotParent = iconComponent.transform.parent;
                if (firstSlot == null || secondSlot == null || slotParent == null
                    || __instance.m_foodTime[0].transform.parent != firstSlot
                    || __instance.m_foodTime[1].transform.parent != secondSlot
                    || timeComponent.transform.parent != slotParent)
                {
                    Plugin.Log.LogError("[Tweaks:기능11-음식슬롯] 칸 오브젝트 구조가 예상과 달라 확장을 건너뜀(아이콘·시간이 같은 칸의 자식이 아님).");
                    return;
                }

                RectTransform firstSlotRect = AsRect(firstSlot);
                RectTransform secondSlotRect = AsRect(secondSlot);
                RectTransform lastSlotRect = AsRect(slotParent);
                if (firstSlotRect == null || secondSlotRect == null || lastSlotRect == null)
                {
                    Plugin.Log.LogError("[Tweaks:기능11-음식슬롯] 칸 오브젝트에 RectTransform이 없어 확장을 건너뜀.");
                    return;
                }

                // 바 간격 = 첫 두 바의 위치 차이, 칸 간격 = 첫 두 칸의 위치 차이.
                Vector2 barSpacing = GetDelta(__instance.m_foodBars[0].rectTransform, __instance.m_foodBars[1].rectTransform);
                Vector2 slotSpacing = secondSlotRect.anchoredPosition - firstSlotRect.anchoredPosition;
                // When a parent has a horizontal or vertical layout group, the group places the
                // clones and no manual position is written.
                bool barParentHasLayout = HasLayoutGroup(template.transform.parent);
                bool slotParentHasLayout = HasLayoutGroup(slotParent.parent);
                Plugin.Log.LogInfo("[Tweaks:기능11-음식슬롯][진단] " +
                    $"slotParent={Describe(slotParent.parent)} slotDelta={slotSpacing} slotLayoutGroup={slotParentHasLayout} " +
                    $"barParent={Describe(template.transform.parent)} barDelta={barSpacing} barLayoutGroup={barParentHasLayout}");
                // Without a layout group and with zero spacing, every clone would sit on top of
                // the last slot, so the expansion is abandoned.
                if (!slotParentHasLayout && slotSpacing == Vector2.zero)
                {
                    Plugin.Log.LogError("[Tweaks:기능11-음식슬롯] 칸끼리의 위치 차이가 0이고 레이아웃 그룹도 없어 새 칸의 위치를 계산할 수 없음 — 확장을 건너뜀.");
                    return;
                }

                Vector2 baseBar = template.rectTransform.anchoredPosition;
                Vector2 baseSlot = lastSlotRect.anchoredPosition;
                // New arrays sized to max keep the existing entries at the same indices and leave
                // the rest for clones.
                Image[] bars = new Image[max];
                Image[] icons = new Image[max];
                TMP_Text[] times = new TMP_Text[max];
                Array.Copy(__instance.m_foodBars, bars, oldCount);
                Array.Copy(__instance.m_foodIcons, icons, oldCount);
                Array.Copy(__instance.m_foodTime, times, oldCount);

                List<string> cloneNames = new List<string>();
                for (int i = oldCount; i < max; i++)
                {
                    // step counts how far past the last existing slot a clone sits. With oldCount
                    // 3 and max 5, i 3 gives step 1 and i 4 gives step 2, so the clones land at
                    // last + spacing and last + 2 × spacing.
                    int step = i - (oldCount - 1);

                    // 바 칸: 마지막 바를 같은 부모 아래에 복제
                    Image barClone = UnityEngine.Object.Instantiate(template, template.transform.parent);
                    barClone.name = $"foodbar_{i}";
                    // Each clone is moved to the end of the sibling order and activated, in case
                    // the template itself was inactive.
                    barClone.transform.SetAsLastSibling();
                    barClone.gameObject.SetActive(true);
                    if (!barParentHasLayout)
                    {
                        barClone.rectTransform.anchoredPosition = baseBar + barSpacing * step;
                    }
                    bars[i] = barClone;

                    // 아이콘·시간이 있는 칸: 마지막 칸을 같은 부모 아래에 복제
                    GameObject slotClone = UnityEngine.Object.Instantiate(slotParent.gameObject, slotParent.parent);
                    slotClone.name = $"food{i}";
                    slotClone.transform.SetAsLastSibling();
                    slotClone.SetActive(true);
                    RectTransform slotRect = AsRect(slotClone.transform);
                    // A manual position is written only when there is no layout group and the
                    // clone has a RectTransform.
                    if (!slotParentHasLayout && slotRect != null)
                    {
                        slotRect.anchoredPosition = baseSlot + slotSpacing * step;
                    }
                    // The icon and time in the clone are found by the sibling-index path they have
                    // inside the original slot, not by object name.
                    Transform iconTransform = FindCorrespondingChild(slotClone.transform, slotParent, iconComponent.transform);
                    Transform timeTransform = FindCorrespondingChild(slotClone.transform, slotParent, timeComponent.transform);
                    Image iconImage = iconTransform != null ? iconTransform.GetComponent<Image>() : null;
                    TMP_Text timeText = timeTransform != null ? timeTransform.GetComponent<TMP_Text>() : null;
                    // A missing child is only logged; the null is still stored, so that index
                    // holds no icon or text.
                    if (iconImage == null || timeText == null)
                    {
                        Plugin.Log.LogError($"[Tweaks:기능11-음식슬롯] {slotClone.name} 안에서 아이콘·시간 자식을 찾지 못함 — 이 칸은 정상 갱신되지 않을 수 있음.");
                    }
                    icons[i] = iconImage;
                    times[i] = timeText;
                    cloneNames.Add(slotClone.name);
                }

                // The arrays are assigned only after every clone is built, so an exception inside
                // the loop leaves the old arrays in place, though any clones already created stay
                // in the hierarchy.
                __instance.m_foodBars = bars;
                __instance.m_foodIcons = icons;
                __instance.m_foodTime = times;

                // 레이아웃 그룹이 있으면 즉시 재배치한다.
                ForceLayoutRebuild(template.transform.parent);
                ForceLayoutRebuild(slotParent.parent);

                Plugin.Log.LogInfo($"[Tweaks:기능11-음식슬롯][진단] 생성된 칸: {string.Join(", ", cloneNames)}");
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능11-음식슬롯] HUD 슬롯 확장 중 오류: {ex}");
            }
        }

        // 복제된 칸 아래에서 원본 칸 기준 같은 상대 경로의 자식을 찾는다.
        private static Transform FindCorrespondingChild(Transform cloneRoot, Transform originalRoot, Transform originalTarget)
        {
            // Sibling indices are recorded from the target up to the original root and then
            // reversed into a root-to-target path. A target that is child 2 of child 0 gives [0,
            // 2].
            var path = new List<int>();
            Transform current = originalTarget;
            while (current != null && current != originalRoot)
            {
                path.Add(current.GetSiblingIndex());
                current = current.parent;
            }
            path.Reverse();

            // The clone is walked with the same indices, and null is returned as soon as an index
            // is out of range for the clone's children.
            Transform result = cloneRoot;
            foreach (int index in path)
            {
                if (result == null || index >= result.childCount)
                {
                    return null;
                }
                result = result.GetChild(index);
            }
            return result;
        }

        private static RectTransform AsRect(Transform t)
        {
            // The direct cast handles a transform that already is a RectTransform; the component
            // lookup and the null-conditional cover a plain Transform and a null argument.
            return t as RectTransform ?? t?.GetComponent<RectTransform>();
        }

        private static Vector2 GetDelta(RectTransform a, RectTransform b)
        {
            return b.anchoredPosition - a.anchoredPosition;
        }

        private static bool HasLayoutGroup(Transform parent)
        {
            // Only horizontal or vertical layout groups count here, so a parent with a grid layout
            // is treated as having no group.
            return parent != null && parent.GetComponent<HorizontalOrVerticalLayoutGroup>() != null;
        }

        private static void ForceLayoutRebuild(Transform parent)
        {
            if (parent == null)
            {
                return;
            }
            var rect = parent as RectTransform ?? parent.GetComponent<RectTransform>();
            if (rect != null)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
            }
        }

        // 진단용: 트랜스폼의 컴포넌트 목록 + 주요 RectTransform 필드.
        private static string Describe(Transform t)
        {
            // A null transform is described as "null", so building the diagnostic line cannot fail
            // on it.
            if (t == null)
            {
                return "null";
            }
            var comps = new System.Text.StringBuilder();
            foreach (Component c in t.GetComponents<Component>())
            {
                comps.Append(c.GetType().Name).Append(',');
            }
            var rect = t as RectTransform;
            string rectInfo = rect != null
                ? $" sizeDelta={rect.sizeDelta} anchorMin={rect.anchorMin} anchorMax={rect.anchorMax}"
                : "";
            return $"{t.name}[{comps}]{rectInfo}";
        }
    }
}
