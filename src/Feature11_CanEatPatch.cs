using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// 기능11 - CanEat prefix로 동시에 먹을 수 있는 음식 슬롯 수를 FoodSlotsCount(최소 3)로 확장한다.
    /// </summary>
    [HarmonyPatch(typeof(Player), "CanEat")]
    internal static class Feature11_CanEatPatch
    {
        [HarmonyPrefix]
        private static bool Prefix(Player __instance, ItemDrop.ItemData item, bool showMessages, ref bool __result)
        {
            if (!TweaksConfig.FoodSlotsEnabled.Value) return true;

            try
            {
                // Settings below 3 are raised to 3.
                int slotCount = Mathf.Max(3, TweaksConfig.FoodSlotsCount.Value);

                List<Player.Food> foods = __instance.GetFoods();

                foreach (Player.Food food in foods)
                {
                    // Foods are matched by shared name. A food already active may be eaten again
                    // only once it allows it; otherwise eating is refused with the message.
                    if (food.m_item.m_shared.m_name == item.m_shared.m_name)
                    {
                        if (food.CanEatAgain())
                        {
                            __result = true;
                            return false;
                        }

                        if (showMessages)
                        {
                            __instance.Message(MessageHud.MessageType.Center, Localization.instance.Localize("$msg_nomore", new[] { item.m_shared.m_name }));
                        }
                        __result = false;
                        return false;
                    }
                }

                // If any active food can be eaten again, eating is allowed even when every slot is
                // taken.
                foreach (Player.Food food in foods)
                {
                    if (food.CanEatAgain())
                    {
                        __result = true;
                        return false;
                    }
                }

                // Example: with a count of 5, four active foods allow eating and five refuse it.
                if (foods.Count >= slotCount)
                {
                    if (showMessages)
                    {
                        __instance.Message(MessageHud.MessageType.Center, "$msg_isfull");
                    }
                    __result = false;
                    return false;
                }

                __result = true;
                return false;
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능11-음식슬롯] CanEat 처리 중 오류: {ex}");
                // On error, returning true runs the original CanEat.
                return true;
            }
        }
    }
}
