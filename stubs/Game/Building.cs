// Stand-in for the game's building: pieces and recipes with their requirements, crafting stations
// and their extensions, locations that forbid building, world keys, the DLC check, the crafting
// panel, and the cover check that tells a roof overhead.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;

public enum GlobalKeys
{
    NoBuildCost,
    NoWorkbench,
}

public class ZoneSystem
{
    private readonly HashSet<GlobalKeys> m_globalKeys = new HashSet<GlobalKeys>();

    public static ZoneSystem instance { get; } = new ZoneSystem();

    public bool GetGlobalKey(GlobalKeys key) => m_globalKeys.Contains(key);
}

public class DLCMan
{
    public static DLCMan instance { get; } = new DLCMan();

    /// <summary>The stand-in has no store: no DLC is installed.</summary>
    public bool IsDLCInstalled(string name) => false;
}

public class Piece : MonoBehaviour
{
    public class Requirement
    {
        public ItemDrop m_resItem;
        public int m_amount = 1;
        public int m_amountPerLevel = 1;
        public bool m_upgraderResource;

        /// <summary>The first quality level takes m_amount; each upgrade to a level takes m_amountPerLevel for each level above the first.</summary>
        public int GetAmount(int qualityLevel) => qualityLevel <= 1 ? m_amount : (qualityLevel - 1) * m_amountPerLevel;
    }

    public string m_name = "";
    public bool m_groundPiece;
    public bool m_groundOnly;
    public bool m_cultivatedGroundOnly;
    public bool m_allowedInDungeons;
    public Requirement[] m_resources = new Requirement[0];
    public CraftingStation m_craftingStation;
    public string m_dlc = "";

    public GlobalKeys FreeBuildKey() => GlobalKeys.NoBuildCost;
}

public class Recipe : Object
{
    public Piece.Requirement[] m_resources = new Piece.Requirement[0];
    public bool m_requireOnlyOneIngredient;
}

public class CraftingStation : MonoBehaviour
{
    private static readonly List<CraftingStation> s_allStations = new List<CraftingStation>();

    public string m_name = "";
    public bool m_craftRequireRoof = true;
    public bool m_upgrader;
    public float m_rangeBuild = 20f;

    /// <summary>A started station serves building within its range.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start() => s_allStations.Add(this);

    public static CraftingStation HaveBuildStationInRange(string name, Vector3 point)
        => s_allStations.FirstOrDefault(s => s.gameObject.activeInHierarchy && s.m_name == name
            && Vector3.Distance(s.transform.position, point) <= s.m_rangeBuild);
}

public class StationExtension : MonoBehaviour
{
    public float m_maxStationDistance = 5f;
    public CraftingStation m_craftingStation;

    /// <summary>The game links the extension to its station here; in the stand-in the host sets m_craftingStation.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
    }

    /// <summary>Another extension stands within radius.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool OtherExtensionInRange(float radius)
        => Physics.OverlapSphere(transform.position, radius)
            .Select(c => c.GetComponentInParent<StationExtension>())
            .Any(e => e != null && e != this);
}

public class Location : MonoBehaviour
{
    public bool m_noBuild = true;
    public float m_noBuildRadius = 20f;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsInsideNoBuildLocation(Vector3 point)
        => FindObjectsOfType<Location>().Any(l => l.gameObject.activeInHierarchy && l.m_noBuild
            && Vector3.Distance(l.transform.position, point) <= l.m_noBuildRadius);
}

public class InventoryGui : MonoBehaviour
{
    /// <summary>Shows the amount a requirement needs in the element's "res_amount" text, red while the inventory is short.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool SetupRequirement(Transform elementRoot, Piece.Requirement req, Player player, bool craft, int quality, int craftMultiplier = 1)
    {
        TMP_Text amount = elementRoot.Find("res_amount").GetComponent<TMP_Text>();
        if (req.m_resItem == null) return false;
        int needed = req.GetAmount(quality) * craftMultiplier;
        amount.text = needed.ToString();
        amount.color = player.GetInventory().CountItems(req.m_resItem.m_itemData.m_shared.m_name) < needed ? Color.red : Color.white;
        return true;
    }
}

public static class Cover
{
    /// <summary>The stand-in counts a collider above the point, within two metres of its vertical line, as a full roof.</summary>
    public static void GetCoverForPoint(Vector3 startPos, out float coverPercentage, out bool underRoof, float radius = 0.5f)
    {
        underRoof = Physics.OverlapSphere(startPos, 100f).Any(c =>
        {
            Vector3 p = c.transform.position;
            return p.y > startPos.y && Vector3.Distance(new Vector3(p.x, 0f, p.z), new Vector3(startPos.x, 0f, startPos.z)) <= 2f + radius;
        });
        coverPercentage = underRoof ? 1f : 0f;
    }
}
