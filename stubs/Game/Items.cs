// Stand-in for the game's items, inventories, chests and guard stones.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new ItemData();

    public class SharedData
    {
        public string m_name = "";
        public int m_maxQuality = 1;
        public float m_food;
        public float m_foodStamina;
        public float m_foodEitr;
        public float m_foodBurnTime;
        public float m_foodRegen;
    }

    public class ItemData
    {
        public SharedData m_shared = new SharedData();
        public int m_stack = 1;
        public int m_quality = 1;
        public bool m_cheated;
        public GameObject m_dropPrefab;

        /// <summary>A copy of this stack; items of one kind share their SharedData.</summary>
        public ItemData Clone() => (ItemData)MemberwiseClone();
    }
}

public class Inventory
{
    private readonly List<ItemDrop.ItemData> m_inventory = new List<ItemDrop.ItemData>();

    /// <summary>A quality of -1 counts every quality.</summary>
    public int CountItems(string name, int quality = -1, bool matchWorldLevel = true)
        => Matching(name, quality).Sum(i => i.m_stack);

    public ItemDrop.ItemData GetItem(string name, int quality = -1, bool isPrefabName = false)
        => Matching(name, quality).FirstOrDefault();

    /// <summary>Joins a stack of the same item and quality, or takes a slot of its own.</summary>
    public bool AddItem(ItemDrop.ItemData item)
    {
        ItemDrop.ItemData stack = GetItem(item.m_shared.m_name, item.m_quality);
        if (stack != null) stack.m_stack += item.m_stack;
        else m_inventory.Add(item);
        return true;
    }

    public void RemoveItem(string name, int amount, int itemQuality = -1, bool worldLevelBased = true)
    {
        foreach (ItemDrop.ItemData item in Matching(name, itemQuality).ToList())
        {
            int take = Mathf.Min(item.m_stack, amount);
            item.m_stack -= take;
            amount -= take;
            if (item.m_stack <= 0) m_inventory.Remove(item);
            if (amount <= 0) return;
        }
    }

    public bool RemoveOneItem(ItemDrop.ItemData item)
    {
        if (!m_inventory.Contains(item)) return false;
        if (--item.m_stack <= 0) m_inventory.Remove(item);
        return true;
    }

    private IEnumerable<ItemDrop.ItemData> Matching(string name, int quality)
        => m_inventory.Where(i => i.m_shared.m_name == name && (quality < 0 || i.m_quality == quality));
}

public class Container : MonoBehaviour
{
    public bool m_checkGuardStone = true;
    /// <summary>A private chest opens only for the player who built it.</summary>
    public bool m_private;
    public long m_creator;

    private ZNetView m_nview;
    private Inventory m_inventory;
    private bool m_inUse;

    private void Awake()
    {
        m_nview = GetComponent<ZNetView>();
        m_inventory = new Inventory();
    }

    public Inventory GetInventory() => m_inventory;

    /// <summary>Another player has the chest open.</summary>
    public bool IsInUse() => m_inUse;
    public void SetInUse(bool inUse) => m_inUse = inUse;

    public bool IsOwner() => m_nview.IsOwner();

    private bool CheckAccess(long playerID) => !m_private || playerID == m_creator;
}

public class PrivateArea : MonoBehaviour
{
    public float m_radius = 10f;
    public List<long> m_permittedPlayers = new List<long>();

    /// <summary>A point within an active guard stone's radius is open only to the players it permits.</summary>
    public static bool CheckAccess(Vector3 point, float radius = 0f, bool flash = true, bool wardCheck = false)
    {
        long playerID = Game.instance.GetPlayerProfile().GetPlayerID();
        return !FindObjectsOfType<PrivateArea>().Any(area => area.gameObject.activeInHierarchy
            && Vector3.Distance(area.transform.position, point) <= area.m_radius + radius
            && !area.m_permittedPlayers.Contains(playerID));
    }
}
