// Stand-in for the game's production stations: smelters fed through their switches, fermenters,
// fires with their flickering lights, beehives and cooking stations, each with its hover text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Switch : MonoBehaviour
{
    public Func<Switch, Player, ItemDrop.ItemData, bool> m_onUse;

    public bool Interact(Player user, bool hold, bool alt) => !hold && m_onUse != null && m_onUse(this, user, null);
}

public class Smelter : MonoBehaviour
{
    public class ItemConversion
    {
        public ItemDrop m_from;
    }

    public string m_name = "$piece_smelter";
    public List<ItemConversion> m_conversion = new List<ItemConversion>();
    public ItemDrop m_fuelItem;
    public int m_maxOre = 10;
    public int m_maxFuel = 20;
    public int m_fuelPerProduct = 1;
    public float m_secPerProduct = 30f;
    public Switch m_addOreSwitch;
    public Switch m_addWoodSwitch;

    private readonly List<string> m_queue = new List<string>();
    private float m_fuel;
    private float m_bakeTimer;

    /// <summary>Wires the two switches to feeding ore and fuel.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        if (m_addOreSwitch) m_addOreSwitch.m_onUse = OnAddOre;
        if (m_addWoodSwitch) m_addWoodSwitch.m_onUse = OnAddFuel;
    }

    /// <summary>Moves one ore the station takes from the user's inventory into its queue.</summary>
    private bool OnAddOre(Switch sw, Player user, ItemDrop.ItemData item)
    {
        if (GetQueueSize() >= m_maxOre) return false;
        string ore = m_conversion.Select(c => c.m_from.m_itemData.m_shared.m_name).FirstOrDefault(n => user.GetInventory().CountItems(n) > 0);
        if (ore == null) return false;
        user.GetInventory().RemoveItem(ore, 1);
        m_queue.Add(ore);
        return true;
    }

    /// <summary>Moves one fuel from the user's inventory into the station.</summary>
    private bool OnAddFuel(Switch sw, Player user, ItemDrop.ItemData item)
    {
        string fuel = m_fuelItem.m_itemData.m_shared.m_name;
        if (GetFuel() > m_maxFuel - 1 || user.GetInventory().CountItems(fuel) <= 0) return false;
        user.GetInventory().RemoveItem(fuel, 1);
        m_fuel += 1f;
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string OnHoverAddOre() => $"{m_name} ({GetQueueSize()}/{m_maxOre})";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string OnHoverAddFuel() => $"{m_name} ({Mathf.Ceil(GetFuel())}/{m_maxFuel})";

    private int GetQueueSize() => m_queue.Count;
    private float GetBakeTimer() => m_bakeTimer;
    private float GetFuel() => m_fuel;
}

public class Fermenter : MonoBehaviour
{
    public enum Status
    {
        Empty,
        Fermenting,
        Ready,
    }

    public string m_name = "$piece_fermenter";
    public float m_fermentationDuration = 2400f;

    private ZNetView m_nview;

    private void Awake() => m_nview = GetComponent<ZNetView>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetHoverText() => $"{m_name} ( {GetStatus()} )";

    private Status GetStatus()
    {
        if (m_nview.GetZDO().GetString(ZDOVars.s_content) == "") return Status.Empty;
        return GetFermentationTime() > m_fermentationDuration ? Status.Ready : Status.Fermenting;
    }

    /// <summary>Seconds since the content went in, or -1 when the start time is not set.</summary>
    private double GetFermentationTime()
    {
        long start = m_nview.GetZDO().GetLong(ZDOVars.s_startTime);
        return start == 0L ? -1.0 : (ZNet.instance.GetTime() - new DateTime(start)).TotalSeconds;
    }
}

public class LightFlicker : MonoBehaviour
{
    private Light m_light;
    private float m_baseIntensity = 1f;

    /// <summary>The light flickers around the intensity it had at Awake.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        m_light = GetComponent<Light>();
        m_baseIntensity = m_light.intensity;
    }
}

public class Fireplace : MonoBehaviour
{
    public string m_name = "$piece_fire";
    public bool m_infiniteFuel;
    public float m_secPerFuel = 3f;
    public float m_maxFuel = 10f;

    private ZNetView m_nview;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake() => m_nview = GetComponent<ZNetView>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetHoverText()
        => m_infiniteFuel ? m_name : $"{m_name} ( $piece_fire_fuel {Mathf.Ceil(m_nview.GetZDO().GetFloat(ZDOVars.s_fuel))}/{m_maxFuel} )";
}

public class Beehive : MonoBehaviour
{
    public string m_name = "$piece_beehive";
    public int m_maxHoney = 4;
    public float m_secPerUnit = 1200f;
    public float m_maxCover = 0.25f;

    private ZNetView m_nview;
    private Piece m_piece;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        m_nview = GetComponent<ZNetView>();
        m_piece = GetComponent<Piece>();
    }

    /// <summary>Bees need open sky: a covered hive makes no honey.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HaveFreeSpace()
    {
        Cover.GetCoverForPoint(transform.position, out float cover, out bool underRoof);
        return cover < m_maxCover;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetHoverText()
        => HaveFreeSpace() ? $"{m_name} ( {GetHoneyLevel()}/{m_maxHoney} )" : $"{m_name} ( $piece_beehive_freespace )";

    private int GetHoneyLevel() => m_nview.GetZDO().GetInt(ZDOVars.s_level);
}

public class CookingStation : MonoBehaviour
{
    public const int StatusCooking = 0;
    public const int StatusDone = 1;
    public const int StatusBurnt = 2;

    public class ItemConversion
    {
        public ItemDrop m_from;
        public float m_cookTime = 10f;
    }

    public string m_name = "$piece_cookingstation";
    public Transform[] m_slots = new Transform[0];
    public List<ItemConversion> m_conversion = new List<ItemConversion>();
    public bool m_useFuel;
    public int m_maxFuel = 10;

    private ZNetView m_nview;

    private void Awake() => m_nview = GetComponent<ZNetView>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetHoverText() => m_name;

    /// <summary>A slot holds the item's name in "slot{i}" and its cooked seconds in "slot{i}_time": done at the cook time, burnt at twice that.</summary>
    private void GetSlot(int slot, out string itemName, out float cookedTime, out int status)
    {
        ZDO zdo = m_nview.GetZDO();
        itemName = zdo.GetString("slot" + slot);
        cookedTime = zdo.GetFloat("slot" + slot + "_time");
        ItemConversion conversion = itemName != "" ? GetItemConversion(itemName) : null;
        status = conversion == null || cookedTime < conversion.m_cookTime ? StatusCooking
            : cookedTime < conversion.m_cookTime * 2f ? StatusDone : StatusBurnt;
    }

    private ItemConversion GetItemConversion(string itemName)
        => m_conversion.FirstOrDefault(c => c.m_from.m_itemData.m_shared.m_name == itemName);

    private float GetFuel() => m_nview.GetZDO().GetFloat(ZDOVars.s_fuel);
}
