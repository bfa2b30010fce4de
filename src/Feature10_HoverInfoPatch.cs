using System.Reflection;
using System.Text;
using HarmonyLib;
using UnityEngine;

namespace Tweaks
{
    /// <summary>
    /// Methods are looked up by name on every call, with no caching.
    /// </summary>
    internal static class HoverReflect
    {
        public static T CallPrivate<T>(object instance, string methodName, object[] args = null)
        {
            if (args == null) args = new object[0];
            // Parameter types come from the runtime types of the args, and a null arg matches
            // object. If no overload matches, method is null and Invoke throws, which the callers'
            // catch blocks log.
            MethodInfo method = AccessTools.Method(instance.GetType(), methodName, ArgTypes(args));
            object r = method.Invoke(instance, args);
            // Unboxing needs the exact return type: asking for float from a double method throws.
            return (T)r;
        }

        public static object InvokeWithRefArgs(object instance, string methodName, object[] args)
        {
            // No parameter types are given, so the name must be unambiguous. Reflection writes ref
            // and out results back into args.
            MethodInfo method = AccessTools.Method(instance.GetType(), methodName);
            return method.Invoke(instance, args);
        }

        private static System.Type[] ArgTypes(object[] args)
        {
            System.Type[] types = new System.Type[args.Length];
            for (int i = 0; i < args.Length; i++)
                types[i] = args[i]?.GetType() ?? typeof(object);
            return types;
        }
    }

    /// <summary>제련기 - Inputs 문자열에 남은 시간·전체 시간을 덧붙인다.</summary>
    [HarmonyPatch(typeof(Smelter), "OnHoverAddOre")]
    internal static class Feature10_SmelterOreHoverPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Smelter __instance, ref string __result)
        {
            if (!TweaksConfig.HoverInfoEnabled.Value || !TweaksConfig.HoverInfoSmelter.Value) return;
            try
            {
                int queueSize = HoverReflect.CallPrivate<int>(__instance, "GetQueueSize");
                // With an empty queue or zero seconds per product, nothing is added.
                if (queueSize <= 0 || __instance.m_secPerProduct <= 0f) return;
                float bakeTimer = HoverReflect.CallPrivate<float>(__instance, "GetBakeTimer");
                float secPerProduct = __instance.m_secPerProduct;
                float timeToNext = Mathf.Max(0f, secPerProduct - bakeTimer);
                // Example: 30 s per product, bake timer 10 s and a queue of 3 give 20 s to the
                // next product and 20 + 60 = 80 s overall.
                float timeAllDone = timeToNext + secPerProduct * (queueSize - 1);
                __result = __result + $"\n다음 완성 {TweaksTimeFormat.Format(timeToNext)} · 전체 완료 {TweaksTimeFormat.Format(timeAllDone)} ({queueSize}개)";
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능10-조준정보] Smelter 투입칸 처리 중 오류: {ex}");
            }
        }
    }

    /// <summary>제련기 - 연료칸에 남은 연료로 처리 가능한 개수를 덧붙인다.</summary>
    [HarmonyPatch(typeof(Smelter), "OnHoverAddFuel")]
    internal static class Feature10_SmelterFuelHoverPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Smelter __instance, ref string __result)
        {
            if (!TweaksConfig.HoverInfoEnabled.Value || !TweaksConfig.HoverInfoSmelter.Value) return;
            try
            {
                if (__instance.m_fuelPerProduct <= 0) return;
                float fuel = HoverReflect.CallPrivate<float>(__instance, "GetFuel");
                int queueSize = HoverReflect.CallPrivate<int>(__instance, "GetQueueSize");
                // Example: fuel 5, 2 per product and a queue of 4 give 2 processable. That needs 8
                // fuel, so 3 are short.
                int processable = Mathf.FloorToInt(fuel / __instance.m_fuelPerProduct);

                if (processable >= queueSize)
                {
                    __result = __result + $"\n남은 연료로 {processable}개 처리 가능";
                }
                else
                {
                    int needed = queueSize * __instance.m_fuelPerProduct;
                    // CeilToInt rounds a partial fuel amount up to a whole missing unit.
                    int shortage = Mathf.CeilToInt(needed - fuel);
                    __result = __result + $"\n남은 연료로 {processable}개 처리 가능 (연료 {shortage}개 부족)";
                }
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능10-조준정보] Smelter 연료칸 처리 중 오류: {ex}");
            }
        }
    }

    /// <summary>주류 제조기 - 발효 중일 때 완성까지 남은 시간을 덧붙인다.</summary>
    [HarmonyPatch(typeof(Fermenter), "GetHoverText")]
    internal static class Feature10_FermenterHoverPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Fermenter __instance, ref string __result)
        {
            if (!TweaksConfig.HoverInfoEnabled.Value || !TweaksConfig.HoverInfoFermenter.Value) return;
            try
            {
                object status = HoverReflect.CallPrivate<object>(__instance, "GetStatus");
                // The status is compared by its enum name as text.
                if (status == null || status.ToString() != "Fermenting") return;
                // This must be read as double; reading it as float would fail to unbox.
                double fermentationTime = HoverReflect.CallPrivate<double>(__instance, "GetFermentationTime");
                if (fermentationTime < 0) return;

                float timeLeft = Mathf.Max(0f, __instance.m_fermentationDuration - (float)fermentationTime);
                __result = __result + $"\n완성까지 {TweaksTimeFormat.Format(timeLeft)}";
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능10-조준정보] Fermenter 처리 중 오류: {ex}");
            }
        }
    }

    /// <summary>모닥불 - 연료 ZDO에서 남은 연료 기반 시간을 덧붙인다.</summary>
    [HarmonyPatch(typeof(Fireplace), "GetHoverText")]
    internal static class Feature10_FireplaceHoverPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Fireplace __instance, ref string __result)
        {
            if (!TweaksConfig.HoverInfoEnabled.Value || !TweaksConfig.HoverInfoFire.Value) return;
            try
            {
                // Fires with infinite fuel get no timer.
                if (__instance.m_infiniteFuel) return;
                ZNetView nview = Traverse.Create(__instance).Field("m_nview").GetValue<ZNetView>();
                if (nview == null || !nview.IsValid()) return;

                float fuelZdo = nview.GetZDO().GetFloat(ZDOVars.s_fuel, 0f);
                // Example: 2.5 fuel at 100 s per fuel shows 250 s.
                float timeLeft = fuelZdo * __instance.m_secPerFuel;
                __result = __result + $"\n연료 {TweaksTimeFormat.Format(timeLeft)} 남음";
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능10-조준정보] Fireplace 처리 중 오류: {ex}");
            }
        }
    }

    /// <summary>벌집 - 생산 진행량 ZDO에서 다음 꿀까지 남은 시간을 덧붙인다.</summary>
    [HarmonyPatch(typeof(Beehive), "GetHoverText")]
    internal static class Feature10_BeehiveHoverPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Beehive __instance, ref string __result)
        {
            if (!TweaksConfig.HoverInfoEnabled.Value || !TweaksConfig.HoverInfoBeehive.Value) return;
            try
            {
                int honeyLevel = HoverReflect.CallPrivate<int>(__instance, "GetHoneyLevel");
                // A full hive shows the label only, with no timer.
                if (honeyLevel >= __instance.m_maxHoney)
                {
                    __result = __result + "\n가득참";
                    return;
                }

                ZNetView nview = Traverse.Create(__instance).Field("m_nview").GetValue<ZNetView>();
                if (nview == null || !nview.IsValid()) return;

                float product = nview.GetZDO().GetFloat(ZDOVars.s_product, 0f);
                // Progress is read as seconds counted toward m_secPerUnit. Example: 1200 needed
                // with 900 done shows 300 s.
                float timeLeft = Mathf.Max(0f, __instance.m_secPerUnit - product);
                __result = __result + $"\n다음 꿀까지 {TweaksTimeFormat.Format(timeLeft)}";
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능10-조준정보] Beehive 처리 중 오류: {ex}");
            }
        }
    }

    /// <summary>조리대 - 슬롯별 상태와 연료 칸을 덧붙인다.</summary>
    [HarmonyPatch(typeof(CookingStation), "GetHoverText")]
    internal static class Feature10_CookingStationHoverPatch
    {
        [HarmonyPostfix]
        private static void Postfix(CookingStation __instance, ref string __result)
        {
            if (!TweaksConfig.HoverInfoEnabled.Value || !TweaksConfig.HoverInfoCooking.Value) return;
            try
            {
                if (__instance.m_slots == null || __instance.m_slots.Length == 0) return;

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < __instance.m_slots.Length; i++)
                {
                    // These are the slot index followed by the out slots for name, cooked time and
                    // status. Their boxed types must match the parameters for the values to come
                    // back.
                    object[] args = { i, "", 0f, 0 };
                    HoverReflect.InvokeWithRefArgs(__instance, "GetSlot", args);
                    string itemName = (string)args[1];
                    float cookedTime = (float)args[2];
                    int status = (int)args[3];

                    // Empty slots are skipped.
                    if (string.IsNullOrEmpty(itemName)) continue;

                    // Status 1 shows only the warning, and status 2 adds nothing. Any other status
                    // shows the remaining cook time.
                    if (status == 1)
                    {
                        sb.Append($"\n{itemName}: 곧 탐! 경고");
                        continue;
                    }
                    if (status == 2) continue;

                    object conversion = HoverReflect.CallPrivate<object>(__instance, "GetItemConversion", new object[] { itemName });
                    if (conversion == null) continue;

                    float cookTime = Traverse.Create(conversion).Field("m_cookTime").GetValue<float>();
                    float remaining = Mathf.Max(0f, cookTime - cookedTime);
                    sb.Append($"\n{itemName}: 완성까지 {TweaksTimeFormat.Format(remaining)}");
                }

                // Appended only when at least one slot produced a line.
                if (sb.Length > 0) __result = __result + sb.ToString();

                if (__instance.m_useFuel)
                {
                    float fuel = HoverReflect.CallPrivate<float>(__instance, "GetFuel");
                    // Fuel is rounded up for display.
                    __result = __result + $"\n연료 {Mathf.Ceil(fuel)}/{__instance.m_maxFuel}";
                }
            }
            catch (System.Exception ex)
            {
                Plugin.Log.LogError($"[Tweaks:기능10-조준정보] CookingStation 처리 중 오류: {ex}");
            }
        }
    }
}
