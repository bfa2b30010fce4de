// Stand-in for the game's world: the environment (weather, day length), plants that grow into
// pickables, and the HUD's food slots, which the game lays out in its scene and the stand-in
// builds in code.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnvMan : MonoBehaviour
{
    public static EnvMan instance;

    public long m_dayLengthSec = 1200L;
    /// <summary>Rain is falling.</summary>
    public bool m_wet;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake() => instance = this;

    public static bool IsWet() => instance != null && instance.m_wet;
}

public class Plant : MonoBehaviour
{
    public float m_growTime = 3000f;
    public GameObject m_grownPrefab;

    private ZNetView m_nview;

    /// <summary>A new plant's planting time is now.</summary>
    private void Awake()
    {
        m_nview = GetComponent<ZNetView>();
        if (m_nview.GetZDO().GetLong(ZDOVars.s_plantTime) == 0L)
            m_nview.GetZDO().Set(ZDOVars.s_plantTime, ZNet.instance.GetTime().Ticks);
    }

    /// <summary>The game's periodic update: the owner grows a plant planted m_growTime seconds ago.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SUpdate()
    {
        if (!m_nview.IsValid() || !m_nview.IsOwner()) return;
        if (TimeSincePlanted() >= m_growTime) Grow();
    }

    public double TimeSincePlanted()
        => (ZNet.instance.GetTime() - new DateTime(m_nview.GetZDO().GetLong(ZDOVars.s_plantTime))).TotalSeconds;

    /// <summary>Replaces the plant with its grown form and returns that.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public GameObject Grow()
    {
        GameObject grown = Instantiate(m_grownPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject);
        return grown;
    }
}

public class Pickable : MonoBehaviour
{
    public GameObject m_itemPrefab;
    public int m_amount = 1;

    private ZNetView m_nview;
    private bool m_picked;

    private void Awake() => m_nview = GetComponent<ZNetView>();

    /// <summary>The owner drops the crop once.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RPC_Pick(long sender, int bonus)
    {
        if (!m_nview.IsOwner() || m_picked) return;
        m_picked = true;
        Drop(m_itemPrefab, 0, m_amount + bonus);
    }

    /// <summary>Drops a stack of the item beside the pickable, each offset a little higher.</summary>
    private void Drop(GameObject prefab, int offset, int stack)
    {
        GameObject drop = Instantiate(prefab, transform.position + new Vector3(0f, 0.5f * (offset + 1), 0f), Quaternion.identity);
        ItemDrop item = drop.GetComponent<ItemDrop>();
        item.m_itemData = item.m_itemData.Clone();
        item.m_itemData.m_stack = stack;
    }
}

public class Hud : MonoBehaviour
{
    public Image[] m_foodBars;
    public Image[] m_foodIcons;
    public TMP_Text[] m_foodTime;

    /// <summary>Three food slots: a bar each, and a slot holding an icon and a time text, 40 apart.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        Transform bars = new GameObject("foodbars", typeof(RectTransform)).transform;
        Transform slots = new GameObject("foodslots", typeof(RectTransform)).transform;
        bars.SetParent(transform);
        slots.SetParent(transform);
        m_foodBars = new Image[3];
        m_foodIcons = new Image[3];
        m_foodTime = new TMP_Text[3];
        for (int i = 0; i < 3; i++)
        {
            m_foodBars[i] = Child(bars, "foodbar" + i, typeof(Image)).GetComponent<Image>();
            m_foodBars[i].rectTransform.anchoredPosition = new Vector2(0f, -10f * i);
            GameObject slot = Child(slots, "food" + i);
            ((RectTransform)slot.transform).anchoredPosition = new Vector2(40f * i, 0f);
            m_foodIcons[i] = Child(slot.transform, "foodicon", typeof(Image)).GetComponent<Image>();
            m_foodTime[i] = Child(slot.transform, "time", typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
        }
    }

    private static GameObject Child(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        go.transform.SetParent(parent);
        return go;
    }
}
