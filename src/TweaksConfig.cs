/*
 * Declares every setting the mod reads as a static BepInEx ConfigEntry and binds them all in Init,
 * grouped into numbered sections with Korean descriptions. Each field stays null until Init runs,
 * so Plugin.Awake calls Init before applying the Harmony patches that read these values. Each Bind
 * looks up its section and key in the plugin's config file, so a value already saved there
 * replaces the default given here. The bulk-insert code reads the three 17_BulkInsert entries and
 * the radius from 16_CraftFromContainers.
 */
using BepInEx.Configuration;

namespace Tweaks
{
    internal static class TweaksConfig
    {
        /// <summary>
        /// Every field here is assigned once in Init and nowhere else in this class. Reading .Value
        /// before Init throws a NullReferenceException.
        /// </summary>
        public static ConfigEntry<bool> FoodSlotsEnabled;
        public static ConfigEntry<int> FoodSlotsCount;
        public static ConfigEntry<bool> NoRoofCraftingEnabled;
        public static ConfigEntry<bool> RestedDurationEnabled;
        public static ConfigEntry<float> RestedBaseDuration;
        public static ConfigEntry<float> RestedDurationPerComfort;
        public static ConfigEntry<bool> DayLengthEnabled;
        public static ConfigEntry<float> DayLengthSeconds;
        public static ConfigEntry<bool> SmoothFoodRegenEnabled;
        public static ConfigEntry<bool> CraftFromContainersEnabled;
        /// <summary>
        /// Also read by Feature17_Core. Both TryPickItem and TryPullOneItemFromContainers pass it
        /// to GetAccessibleContainers, so changing it also changes how far bulk insert looks for
        /// chests.
        /// </summary>
        public static ConfigEntry<float> CraftFromContainersRadius;
        public static ConfigEntry<bool> CraftFromContainersShowCombinedCount;
        public static ConfigEntry<bool> BulkInsertEnabled;
        /// <summary>
        /// A KeyboardShortcut holds one main key plus modifiers. The bulk-insert patch polls it
        /// with IsDown on every local Player.Update.
        /// </summary>
        public static ConfigEntry<KeyboardShortcut> BulkInsertShortcut;
        /// <summary>
        /// Checked in two places. TryPickItem skips the chest search when it is false, and
        /// DoBulkInsert stops instead of pulling from chests.
        /// </summary>
        public static ConfigEntry<bool> BulkInsertIncludeContainers;
        public static ConfigEntry<bool> LightEnabled;
        public static ConfigEntry<float> LightIntensityMultiplier;
        public static ConfigEntry<float> LightRangeMultiplier;
        public static ConfigEntry<bool> LightIncludeHandheld;
        public static ConfigEntry<bool> NoBuildZoneEnabled;
        public static ConfigEntry<bool> DungeonBuildEnabled;
        public static ConfigEntry<bool> StationDistanceEnabled;
        public static ConfigEntry<float> StationDistance;
        public static ConfigEntry<bool> StationSpacingEnabled;
        public static ConfigEntry<bool> BeehiveCeilingEnabled;
        public static ConfigEntry<bool> BeehiveIgnoreCoverEnabled;
        public static ConfigEntry<bool> RainGrowthEnabled;
        public static ConfigEntry<float> RainGrowthMultiplier;
        public static ConfigEntry<bool> BeehiveYieldEnabled;
        public static ConfigEntry<float> BeehiveYieldRadius;
        public static ConfigEntry<float> BeehiveYieldChance;
        public static ConfigEntry<int> BeehiveYieldBonusAmount;
        public static ConfigEntry<bool> InstantRestedEnabled;
        public static ConfigEntry<float> InstantRestedWaitSeconds;
        public static ConfigEntry<bool> SmelterCapacityEnabled;
        public static ConfigEntry<float> SmelterOreMultiplier;
        public static ConfigEntry<float> SmelterFuelMultiplier;
        public static ConfigEntry<bool> HoverInfoEnabled;
        public static ConfigEntry<bool> HoverInfoSmelter;
        public static ConfigEntry<bool> HoverInfoFermenter;
        public static ConfigEntry<bool> HoverInfoFire;
        public static ConfigEntry<bool> HoverInfoBeehive;
        public static ConfigEntry<bool> HoverInfoCooking;

        public static void Init(ConfigFile cfg)
        {
            // Entries are found by section and key, not by call position, so these Bind calls can
            // be reordered without changing any stored value.
            LightEnabled = cfg.Bind(
                "01_Light",
                "Enabled",
                true,
                "광원 밝기·범위 조절 기능 사용 여부");

            // The two-digit prefixes make section names sort in feature order as strings. Changing
            // a section or key string binds a new entry, and values saved under the old pair are
            // no longer read.
            LightIntensityMultiplier = cfg.Bind(
                "01_Light",
                "IntensityMultiplier",
                1.5f,
                "횃불·모닥불 등 광원의 밝기 배율");

            LightRangeMultiplier = cfg.Bind(
                "01_Light",
                "RangeMultiplier",
                2.0f,
                "횃불·모닥불 등 광원이 비추는 범위 배율");

            LightIncludeHandheld = cfg.Bind(
                "01_Light",
                "IncludeHandheld",
                false,
                "손에 든 횃불의 광원에도 동일한 배율을 적용할지 여부");

            NoBuildZoneEnabled = cfg.Bind(
                "02_NoBuildZone",
                "Enabled",
                true,
                "보스 제단·상인 주변 등 건설불가지역에서도 건설을 허용할지 여부 (경계석에 의한 제한은 영향받지 않음)");

            DungeonBuildEnabled = cfg.Bind(
                "03_DungeonBuild",
                "Enabled",
                true,
                "매장지·동굴 등 던전 내부에서도 조각 설치를 허용할지 여부");

            // Keys only need to be unique within a section. "Enabled" repeats across sections, and
            // a second switch in one section needs its own key, as SpacingEnabled does here.
            StationDistanceEnabled = cfg.Bind(
                "04_StationDistance",
                "Enabled",
                true,
                "제작대 부속품(절단대·가죽걸이 등)의 연결 거리 제한을 완화할지 여부");

            StationDistance = cfg.Bind(
                "04_StationDistance",
                "Distance",
                50.0f,
                "제작대 부속품이 제작대와 연결되는 최대 거리(m). 0 이하로 설정하면 사실상 무제한으로 처리됨");

            StationSpacingEnabled = cfg.Bind(
                "04_StationDistance",
                "SpacingEnabled",
                true,
                "부속품(절단대·가죽걸이 등)을 다른 부속품에 바짝 붙여 설치할 수 있도록 부속품 간 간격 제한을 제거할지 여부");

            BeehiveCeilingEnabled = cfg.Bind(
                "05_Beehive",
                "CeilingPlacement",
                true,
                "벌집을 구조물 천장(아랫면)에도 설치할 수 있게 허용할지 여부");

            BeehiveIgnoreCoverEnabled = cfg.Bind(
                "05_Beehive",
                "IgnoreCoverCheck",
                true,
                "벌집이 덮인 곳에 있어도 벌이 불행해지는 공간 검사를 무시할지 여부");

            RainGrowthEnabled = cfg.Bind(
                "06_RainGrowth",
                "Enabled",
                true,
                "비가 내리는 동안 작물·묘목의 성장을 가속할지 여부 (지붕 등으로 덮여 비를 맞지 않는 개체는 제외)");

            RainGrowthMultiplier = cfg.Bind(
                "06_RainGrowth",
                "Multiplier",
                2.0f,
                "비가 내리는 동안 적용되는 성장 속도 배율");

            BeehiveYieldEnabled = cfg.Bind(
                "07_BeehiveYield",
                "Enabled",
                true,
                "벌집 근처에서 작물을 수확할 때 확률로 추가 산출을 얻을지 여부 (야생 채집물 제외)");

            BeehiveYieldRadius = cfg.Bind(
                "07_BeehiveYield",
                "Radius",
                20.0f,
                "벌집 추가 산출이 적용되는 반경(m)");

            // The binding has no acceptable-value range, so a value outside the 0.0~1.0 in the
            // description reaches readers unchanged.
            BeehiveYieldChance = cfg.Bind(
                "07_BeehiveYield",
                "Chance",
                0.25f,
                "벌집 추가 산출이 발생할 확률 (0.0~1.0)");

            // The int literal 1 makes this ConfigEntry<int>. Each default's literal type must
            // match the field's type argument, so 1 here and 300f below are not interchangeable.
            BeehiveYieldBonusAmount = cfg.Bind(
                "07_BeehiveYield",
                "BonusAmount",
                1,
                "벌집 추가 산출 발생 시 추가로 얻는 개수");

            InstantRestedEnabled = cfg.Bind(
                "08_InstantRested",
                "Enabled",
                true,
                "휴식 조건(불 근처 + 지붕 또는 앉기)을 만족하면 대기시간 없이 '충분한 휴식' 버프를 바로 적용할지 여부");

            // Default 0 seconds. Any wait behaviour depends on code outside this class that reads
            // it.
            InstantRestedWaitSeconds = cfg.Bind(
                "08_InstantRested",
                "WaitSeconds",
                0.0f,
                "휴식 버프가 적용되기까지 불 근처에서 버텨야 하는 시간(초). 0이면 즉시 적용");

            SmelterCapacityEnabled = cfg.Bind(
                "09_SmelterCapacity",
                "Enabled",
                true,
                "제련소·용광로·숯가마 등 제련 기기의 투입물·연료 최대 적재량을 늘릴지 여부");

            SmelterOreMultiplier = cfg.Bind(
                "09_SmelterCapacity",
                "OreMultiplier",
                3.0f,
                "투입물(광석 등) 최대 적재량 배율");

            SmelterFuelMultiplier = cfg.Bind(
                "09_SmelterCapacity",
                "FuelMultiplier",
                3.0f,
                "연료 최대 적재량 배율");

            // Master switch for section 10. The five entries after it are separate per-device
            // toggles in the same section.
            HoverInfoEnabled = cfg.Bind(
                "10_HoverInfo",
                "Enabled",
                true,
                "조준 시 생산 시간·연료 정보 표기 기능 전체 사용 여부");

            HoverInfoSmelter = cfg.Bind(
                "10_HoverInfo",
                "Smelter",
                true,
                "제련소·용광로·숯가마 등 제련 기기 조준 시 정보 표기");

            HoverInfoFermenter = cfg.Bind(
                "10_HoverInfo",
                "Fermenter",
                true,
                "발효기 조준 시 정보 표기");

            HoverInfoFire = cfg.Bind(
                "10_HoverInfo",
                "Fire",
                true,
                "모닥불·화덕·횃불 거치대 조준 시 정보 표기");

            HoverInfoBeehive = cfg.Bind(
                "10_HoverInfo",
                "Beehive",
                true,
                "벌집 조준 시 정보 표기");

            HoverInfoCooking = cfg.Bind(
                "10_HoverInfo",
                "Cooking",
                true,
                "요리 거치대(돌 오븐 포함) 조준 시 정보 표기");

            FoodSlotsEnabled = cfg.Bind(
                "11_FoodSlots",
                "Enabled",
                true,
                "동시에 먹을 수 있는 음식 슬롯 갯수를 늘릴지 여부");

            // The "minimum 3" in the description is not enforced by this binding, so a smaller
            // value from the file is passed on as written.
            FoodSlotsCount = cfg.Bind(
                "11_FoodSlots",
                "SlotCount",
                4,
                "동시에 먹을 수 있는 음식 최대 개수 (권장 범위 3~6, 최소 3)");

            NoRoofCraftingEnabled = cfg.Bind(
                "12_NoRoofCrafting",
                "Enabled",
                true,
                "작업대·대장간 등 제작대의 지붕(비 가림) 요구 조건을 제거할지 여부");

            RestedDurationEnabled = cfg.Bind(
                "13_RestedDuration",
                "Enabled",
                true,
                "휴식함(Rested) 버프의 지속시간을 조절할지 여부");

            RestedBaseDuration = cfg.Bind(
                "13_RestedDuration",
                "BaseDuration",
                300f,
                "휴식함 버프의 기본 지속시간(초). 바닐라 기본값 300초");

            RestedDurationPerComfort = cfg.Bind(
                "13_RestedDuration",
                "DurationPerComfort",
                60f,
                "안락함(Comfort) 레벨 1당 추가되는 지속시간(초). 바닐라 기본값 60초");

            DayLengthEnabled = cfg.Bind(
                "14_DayLength",
                "Enabled",
                true,
                "하루(낮+밤)의 길이를 조절할지 여부");

            // The default of 1200 seconds is the 20 minutes the description states.
            DayLengthSeconds = cfg.Bind(
                "14_DayLength",
                "DayLengthSeconds",
                1200f,
                "하루의 전체 길이(초). 바닐라 기본값 1200초(20분), 낮/밤 비율은 그대로 유지된 채 전체 길이만 늘어나거나 줄어듦");

            SmoothFoodRegenEnabled = cfg.Bind(
                "15_SmoothFoodRegen",
                "Enabled",
                true,
                "음식의 체력 회복(foodRegen)을 10초에 한 번 몰아서 받는 대신 1초마다 1/10씩 나눠 받을지 여부 (총 회복량은 동일)");

            CraftFromContainersEnabled = cfg.Bind(
                "16_CraftFromContainers",
                "Enabled",
                true,
                "제작대 제작·아이템 강화·망치 건설 시 인벤토리에 부족한 재료를 주변 상자에서 자동으로 끌어와 사용할지 여부");

            CraftFromContainersRadius = cfg.Bind(
                "16_CraftFromContainers",
                "Radius",
                20f,
                "재료를 끌어올 상자를 탐색하는 반경(m). 경계석으로 접근이 막혔거나 다른 사람이 열어 둔 상자는 제외됨");

            CraftFromContainersShowCombinedCount = cfg.Bind(
                "16_CraftFromContainers",
                "ShowCombinedCount",
                true,
                "제작창·건설창의 재료 수량을 '필요/보유(인벤+상자)' 형식으로 표기할지 여부");

            // Gates both bulk-insert patches. The shortcut patch returns before polling the key,
            // and the hover patch returns before recording the smelter or adding the hint.
            BulkInsertEnabled = cfg.Bind(
                "17_BulkInsert",
                "Enabled",
                true,
                "제련소·용광로·숯가마 등 제련 기기의 투입구를 조준한 상태에서 단축키로 일괄 투입할지 여부");

            BulkInsertShortcut = cfg.Bind(
                "17_BulkInsert",
                "Shortcut",
                new KeyboardShortcut(UnityEngine.KeyCode.E, UnityEngine.KeyCode.LeftShift),
                "일괄 투입 단축키 (기본 Shift+E)");

            // No radius is bound in this section. Chest searches for bulk insert use
            // CraftFromContainersRadius.
            BulkInsertIncludeContainers = cfg.Bind(
                "17_BulkInsert",
                "IncludeContainers",
                true,
                "일괄 투입 시 인벤토리에 부족한 만큼 주변 상자(기능16과 동일한 반경)에서도 끌어올지 여부");
        }
    }
}
