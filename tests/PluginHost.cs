using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tweaks.Tests
{
    /// <summary>Starts the plug-in once for all plug-in tests, as example/ does, from a fresh config.</summary>
    public sealed class PluginHost
    {
        public static readonly Assembly PluginAssembly = typeof(Plugin).Assembly;
        public static readonly string ConfigPath = Path.Combine(Paths.ConfigPath, "TELVIVEL.Tweaks.cfg");

        public PluginHost()
        {
            File.Delete(ConfigPath);
            Start();
        }

        /// <summary>Adds the [BepInPlugin] class to a new GameObject, which runs its Awake.</summary>
        public static void Start()
        {
            Type pluginType = PluginAssembly.GetTypes().First(t => t.GetCustomAttributes(typeof(BepInPlugin), false).Length > 0);
            new GameObject("BepInEx_Manager").AddComponent(pluginType);
        }

        /// <summary>A new game start: the previous start's patches are gone with its process.</summary>
        public static void Restart()
        {
            new Harmony(Plugin.PluginGUID).UnpatchAll(Plugin.PluginGUID);
            Start();
        }

        public static ConfigEntry<T> Entry<T>(string name)
            => (ConfigEntry<T>)PluginAssembly.GetType("Tweaks.TweaksConfig").GetField(name).GetValue(null);
    }

    [CollectionDefinition("Plugin")]
    public sealed class PluginCollection : ICollectionFixture<PluginHost>
    {
    }

    /// <summary>Each test's scene objects are destroyed and the config entries it set are put back.</summary>
    [Collection("Plugin")]
    public abstract class PluginTest : IDisposable
    {
        private readonly List<GameObject> _objects = new List<GameObject>();
        private readonly List<Action> _restore = new List<Action>();

        protected PluginTest(PluginHost host)
        {
            Host = host;
        }

        protected PluginHost Host { get; }

        /// <summary>An object whose components wake together once all are added, as a prefab's do; with wake false the
        /// test sets their fields first and calls SetActive(true) itself.</summary>
        protected GameObject Make(string name, Transform parent, bool wake, params Type[] components)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.transform.SetParent(parent);
            foreach (Type c in components) go.AddComponent(c);
            _objects.Add(go);
            if (wake) go.SetActive(true);
            return go;
        }

        protected GameObject Make(string name, params Type[] components) => Make(name, null, true, components);

        protected void Set<T>(string entry, T value)
        {
            ConfigEntry<T> e = PluginHost.Entry<T>(entry);
            T old = e.Value;
            _restore.Add(() => e.Value = old);
            e.Value = value;
        }

        protected static T Field<T>(object instance, string name) => Traverse.Create(instance).Field(name).GetValue<T>();
        protected static void SetField(object instance, string name, object value) => Traverse.Create(instance).Field(name).SetValue(value);

        protected static ItemDrop.ItemData Item(string name, int stack = 1, int quality = 1)
            => new ItemDrop.ItemData { m_shared = new ItemDrop.SharedData { m_name = name, m_maxQuality = 3 }, m_stack = stack, m_quality = quality };

        public void Dispose()
        {
            for (int i = _restore.Count - 1; i >= 0; i--) _restore[i]();
            foreach (GameObject go in _objects) UnityEngine.Object.Destroy(go);
            Player.m_localPlayer = null;
        }
    }
}
