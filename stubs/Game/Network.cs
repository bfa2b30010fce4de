// Stand-in for the game's networking layer: one peer on this machine. Each networked object has a
// ZNetView whose ZDO holds its shared values and says whether this peer owns it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ZDOVars
{
    public static readonly string s_plantTime = "plantTime";
    public static readonly string s_fuel = "fuel";
    public static readonly string s_product = "product";
    public static readonly string s_level = "level";
    public static readonly string s_content = "content";
    public static readonly string s_startTime = "startTime";
}

public class ZDO
{
    private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

    /// <summary>Whether this peer owns the object; another peer's objects are only read here.</summary>
    public bool m_owned = true;

    public bool IsOwner() => m_owned;

    public void Set(string name, object value) => m_values[name] = value;

    public long GetLong(string name, long defaultValue = 0L) => Get(name, defaultValue);
    public float GetFloat(string name, float defaultValue = 0f) => Get(name, defaultValue);
    public int GetInt(string name, int defaultValue = 0) => Get(name, defaultValue);
    public bool GetBool(string name, bool defaultValue = false) => Get(name, defaultValue);
    public string GetString(string name, string defaultValue = "") => Get(name, defaultValue);

    private T Get<T>(string name, T defaultValue)
        => m_values.TryGetValue(name, out object value) ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
}

public class ZNetView : MonoBehaviour
{
    private ZDO m_zdo;

    /// <summary>Every object, a clone too, gets a ZDO of its own.</summary>
    private void Awake() => m_zdo = new ZDO();

    public bool IsValid() => m_zdo != null;
    public bool IsOwner() => m_zdo.IsOwner();
    public ZDO GetZDO() => m_zdo;
    public void ClaimOwnership() => m_zdo.m_owned = true;
}

public class ZNet
{
    private static readonly DateTime s_start = new DateTime(2000, 1, 1);

    public static ZNet instance { get; } = new ZNet();

    /// <summary>The world's clock, moved on by the engine's Time.</summary>
    public DateTime GetTime() => s_start.AddSeconds(Time.time);
}
