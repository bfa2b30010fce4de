// Stand-in for the game's characters: Player with its foods, inventory, building ghost and status
// effects, and the game-wide services it calls (Game, PlayerProfile, Localization, MessageHud).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public enum PlayerStatType
{
    FoodEaten,
}

public class PlayerProfile
{
    public long m_playerID = 1L;
    public readonly Dictionary<PlayerStatType, float> m_playerStats = new Dictionary<PlayerStatType, float>();
    public readonly Dictionary<string, float> m_foodEaten = new Dictionary<string, float>();

    public long GetPlayerID() => m_playerID;

    public void IncrementStatFoodEaten(string name, float amount, bool cheated)
    {
        if (cheated) return;
        m_foodEaten.TryGetValue(name, out float eaten);
        m_foodEaten[name] = eaten + amount;
    }
}

public class Game
{
    private readonly PlayerProfile m_playerProfile = new PlayerProfile();

    public static Game instance { get; } = new Game();

    public PlayerProfile GetPlayerProfile() => m_playerProfile;

    public void IncrementPlayerStat(PlayerStatType stat, float amount = 1f, bool silent = false)
    {
        m_playerProfile.m_playerStats.TryGetValue(stat, out float value);
        m_playerProfile.m_playerStats[stat] = value + amount;
    }
}

public class Localization
{
    public static Localization instance { get; } = new Localization();

    /// <summary>The stand-in has no translations: "$" tokens stay as they are, and words fill "$1", "$2" and on.</summary>
    public string Localize(string text, params string[] words)
    {
        for (int i = 0; i < words.Length; i++)
            text = text.Replace("$" + (i + 1), words[i]);
        return text;
    }
}

public class MessageHud
{
    public enum MessageType
    {
        TopLeft = 1,
        Center = 2,
    }
}

public class StatusEffect
{
    public string m_name = "";
    public float m_ttl;
    public float m_time;
    public float m_healthRegenMultiplier = 1f;
    protected Character m_character;

    public virtual void Setup(Character character) => m_character = character;
}

public class SE_Rested : StatusEffect
{
    public float m_baseTTL = 300f;
    public float m_TTLPerComfortLevel = 60f;

    /// <summary>Rested lasts its base time plus a share for each comfort level.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Setup(Character character)
    {
        base.Setup(character);
        m_ttl = m_baseTTL + ((Player)character).GetComfortLevel() * m_TTLPerComfortLevel;
    }
}

public class SEMan
{
    public static readonly string s_statusEffectRested = "Rested";
    public static readonly string s_statusEffectShelter = "Shelter";

    private readonly Character m_character;
    private readonly List<StatusEffect> m_statusEffects = new List<StatusEffect>();

    public SEMan(Character character) => m_character = character;

    /// <summary>An effect already there is kept, its time started again when resetTime is set.</summary>
    public StatusEffect AddStatusEffect(string name, bool resetTime = false, int itemLevel = 0, float skillLevel = 0f)
    {
        StatusEffect effect = GetStatusEffect(name);
        if (effect != null)
        {
            if (resetTime) effect.m_time = 0f;
            return effect;
        }
        effect = name == s_statusEffectRested ? new SE_Rested() : new StatusEffect();
        effect.m_name = name;
        effect.Setup(m_character);
        m_statusEffects.Add(effect);
        return effect;
    }

    public void RemoveStatusEffect(string name) => m_statusEffects.RemoveAll(e => e.m_name == name);
    public StatusEffect GetStatusEffect(string name) => m_statusEffects.FirstOrDefault(e => e.m_name == name);
    public bool HaveStatusEffect(string name) => GetStatusEffect(name) != null;

    public void ModifyHealthRegen(ref float regenMultiplier)
    {
        foreach (StatusEffect effect in m_statusEffects)
            regenMultiplier *= effect.m_healthRegenMultiplier;
    }
}

public class Character : MonoBehaviour
{
    public float m_health = 25f;
    /// <summary>Inside a dungeon or cave.</summary>
    public bool m_interior;
    public string m_lastMessage;

    protected float m_maxHealth = 25f;
    protected SEMan m_seman;

    protected virtual void Awake() => m_seman = new SEMan(this);

    public bool InInterior() => m_interior;
    public SEMan GetSEMan() => m_seman;
    public float GetMaxHealth() => m_maxHealth;

    public void Heal(float hp, bool showText = true) => m_health = Mathf.Min(m_health + hp, m_maxHealth);

    public virtual void Message(MessageHud.MessageType type, string msg, int amount = 0, Sprite icon = null, bool priority = false)
        => m_lastMessage = msg;
}

public class Player : Character
{
    public static Player m_localPlayer;

    private const int MaxFoods = 3;
    private const float FoodRegenInterval = 10f;

    public enum RequirementMode
    {
        CanBuild,
        IsKnown,
    }

    public enum PlacementStatus
    {
        Valid,
        NoBuildZone,
        NotInDungeon,
        NeedsGround,
    }

    public class Food
    {
        public string m_name = "";
        public ItemDrop.ItemData m_item;
        public float m_time;
        public float m_health;
        public float m_stamina;
        public float m_eitr;

        /// <summary>A food may be eaten again once half its time has burnt.</summary>
        public bool CanEatAgain() => m_time < m_item.m_shared.m_foodBurnTime / 2f;
    }

    public float m_baseHP = 25f;
    public int m_comfortLevel;
    public bool m_noPlacementCost;
    public CraftingStation m_currentStation;
    public PlacementStatus m_placementStatus;

    private readonly List<Food> m_foods = new List<Food>();
    private readonly Inventory m_inventory = new Inventory();
    private GameObject m_placementGhost;
    private float m_nearFireTimer = 1000f;
    private float m_foodRegenTimer;

    public List<Food> GetFoods() => m_foods;
    public Inventory GetInventory() => m_inventory;
    public CraftingStation GetCurrentCraftingStation() => m_currentStation;
    public int GetComfortLevel() => m_comfortLevel;
    public bool NoCostCheat() => m_noPlacementCost;

    /// <summary>The game's frame update; the stand-in has nothing of its own to do in it.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Update()
    {
    }

    /// <summary>Under a roof.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool InShelter()
    {
        Cover.GetCoverForPoint(transform.position, out float cover, out bool underRoof);
        return underRoof && cover >= 0.8f;
    }

    /// <summary>The shelter effect follows InShelter.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateEnvStatusEffects(float dt)
    {
        if (InShelter()) m_seman.AddStatusEffect(SEMan.s_statusEffectShelter);
        else m_seman.RemoveStatusEffect(SEMan.s_statusEffectShelter);
    }

    /// <summary>Judges where the ghost stands: dungeons forbid most pieces and have no ground to build on.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdatePlacementGhost(bool flashGuardStone)
    {
        if (m_placementGhost == null) return;
        Piece piece = m_placementGhost.GetComponent<Piece>();
        if (InInterior() && !piece.m_allowedInDungeons) m_placementStatus = PlacementStatus.NotInDungeon;
        else if (InInterior() && (piece.m_groundPiece || piece.m_groundOnly || piece.m_cultivatedGroundOnly)) m_placementStatus = PlacementStatus.NeedsGround;
        else if (Location.IsInsideNoBuildLocation(m_placementGhost.transform.position)) m_placementStatus = PlacementStatus.NoBuildZone;
        else m_placementStatus = PlacementStatus.Valid;
    }

    /// <summary>Three foods at most; the same food again only once it can be eaten again.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanEat(ItemDrop.ItemData item, bool showMessages)
    {
        foreach (Food food in m_foods)
        {
            if (food.m_item.m_shared.m_name != item.m_shared.m_name) continue;
            if (food.CanEatAgain()) return true;
            if (showMessages) Message(MessageHud.MessageType.Center, Localization.instance.Localize("$msg_nomore", item.m_shared.m_name));
            return false;
        }
        if (m_foods.Any(f => f.CanEatAgain())) return true;
        if (m_foods.Count >= MaxFoods)
        {
            if (showMessages) Message(MessageHud.MessageType.Center, "$msg_isfull");
            return false;
        }
        return true;
    }

    /// <summary>Refreshes the same food, fills a free slot, or replaces the most depleted food that can be eaten again.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool EatFood(ItemDrop.ItemData item)
    {
        if (!CanEat(item, false)) return false;
        Food food = m_foods.FirstOrDefault(f => f.m_item.m_shared.m_name == item.m_shared.m_name);
        if (food == null && m_foods.Count < MaxFoods)
        {
            food = new Food();
            m_foods.Add(food);
        }
        food = food ?? m_foods.Where(f => f.CanEatAgain()).OrderBy(f => f.m_time).First();
        food.m_name = item.m_dropPrefab.name;
        food.m_item = item;
        food.m_time = item.m_shared.m_foodBurnTime;
        food.m_health = item.m_shared.m_food;
        food.m_stamina = item.m_shared.m_foodStamina;
        food.m_eitr = item.m_shared.m_foodEitr;
        Game.instance.IncrementPlayerStat(PlayerStatType.FoodEaten);
        Game.instance.GetPlayerProfile().IncrementStatFoodEaten(item.m_shared.m_name, 1f, item.m_cheated);
        UpdateFood(0f, true);
        return true;
    }

    /// <summary>Foods burn down, set the maximum health, and heal their regen every 10 seconds in one lump.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateFood(float dt, bool forceUpdate)
    {
        foreach (Food food in m_foods)
            food.m_time -= dt;
        m_foods.RemoveAll(f => f.m_time <= 0f);
        m_maxHealth = m_baseHP + m_foods.Sum(f => f.m_health);

        m_foodRegenTimer += dt;
        if (m_foodRegenTimer < FoodRegenInterval) return;
        m_foodRegenTimer = 0f;
        float regen = m_foods.Sum(f => f.m_item.m_shared.m_foodRegen);
        float multiplier = 1f;
        m_seman.ModifyHealthRegen(ref multiplier);
        if (regen > 0f) Heal(regen * multiplier);
    }

    /// <summary>Counts the inventory: every requirement, or one of them for a recipe that needs only one.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HaveRequirementItems(Recipe piece, bool discover, int qualityLevel, int amount = 1)
    {
        foreach (Piece.Requirement req in piece.m_resources)
        {
            if (!req.m_resItem) continue;
            int have = m_inventory.CountItems(req.m_resItem.m_itemData.m_shared.m_name);
            bool enough = discover ? have > 0 : have >= req.GetAmount(qualityLevel) * amount;
            if (enough == piece.m_requireOnlyOneIngredient) return enough;
        }
        return !piece.m_requireOnlyOneIngredient;
    }

    /// <summary>A piece needs its crafting station near, its DLC, and its materials in the inventory.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HaveRequirements(Piece piece, RequirementMode mode)
    {
        if (piece.m_craftingStation && !CraftingStation.HaveBuildStationInRange(piece.m_craftingStation.m_name, transform.position)
            && !ZoneSystem.instance.GetGlobalKey(GlobalKeys.NoWorkbench)) return false;
        if (piece.m_dlc.Length > 0 && !DLCMan.instance.IsDLCInstalled(piece.m_dlc)) return false;
        if (ZoneSystem.instance.GetGlobalKey(piece.FreeBuildKey())) return true;
        foreach (Piece.Requirement req in piece.m_resources)
        {
            if (!req.m_resItem || req.m_amount <= 0) continue;
            int have = m_inventory.CountItems(req.m_resItem.m_itemData.m_shared.m_name);
            if (mode == RequirementMode.CanBuild ? have < req.m_amount : have <= 0) return false;
        }
        return true;
    }

    /// <summary>Takes the materials from the inventory.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ConsumeResources(Piece.Requirement[] requirements, int qualityLevel, int itemQuality = -1, int multiplier = 1)
    {
        foreach (Piece.Requirement req in requirements)
        {
            if (!req.m_resItem) continue;
            int amount = req.GetAmount(qualityLevel) * multiplier;
            if (amount > 0) m_inventory.RemoveItem(req.m_resItem.m_itemData.m_shared.m_name, amount, itemQuality);
        }
    }
}
