// Does BepInEx's part and no more: loads Tweaks.dll, finds its [BepInPlugin] class and adds it to a
// new GameObject, which runs the plug-in's Awake.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using UnityEngine;

internal static class Program
{
    private static void Main()
    {
        Assembly plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tweaks.dll"));
        Type pluginType = plugin.GetTypes().First(t => t.GetCustomAttributes(typeof(BepInPlugin), false).Length > 0);
        new GameObject("BepInEx_Manager").AddComponent(pluginType);
    }
}
