// Stand-in for BepInEx.Configuration: a ConfigFile that binds entries, writes them all with their
// descriptions and defaults into its .cfg file, and reads the values written there at the next
// start; KeyboardShortcut read from the engine's Input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly BepInPlugin _owner;
        private readonly List<ConfigEntryBase> _entries = new List<ConfigEntryBase>();
        /// <summary>Values read from the file, by "section\nkey", that a Bind takes over.</summary>
        private readonly Dictionary<string, string> _stored = new Dictionary<string, string>();

        public ConfigFile(string configPath, bool saveOnInit, BepInPlugin ownerMetadata = null)
        {
            ConfigFilePath = configPath;
            _owner = ownerMetadata;
            if (File.Exists(configPath)) Reload();
            else if (saveOnInit) Save();
        }

        public string ConfigFilePath { get; }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var entry = new ConfigEntry<T>(this, section, key, defaultValue, description);
            if (_stored.TryGetValue(section + "\n" + key, out string text))
            {
                try { entry.BoxedValue = Convert(text, typeof(T)); }
                catch (Exception) { }
            }
            _entries.Add(entry);
            Save();
            return entry;
        }

        /// <summary>Reads "[section]" headers and "key = value" lines, which later Binds take over; '#' lines are comments.</summary>
        private void Reload()
        {
            _stored.Clear();
            string section = "";
            foreach (string raw in File.ReadAllLines(ConfigFilePath))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq > 0) _stored[section + "\n" + line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        /// <summary>Writes every bound entry, sections in name order, keys in the order they were bound.</summary>
        public void Save()
        {
            var sb = new StringBuilder();
            if (_owner != null)
                sb.AppendLine($"## Settings file was created by plugin {_owner.Name} v{_owner.Version}").AppendLine($"## Plugin GUID: {_owner.GUID}").AppendLine();
            foreach (var group in _entries.GroupBy(e => e.Section).OrderBy(g => g.Key, StringComparer.Ordinal))
            {
                sb.AppendLine($"[{group.Key}]").AppendLine();
                foreach (ConfigEntryBase e in group)
                {
                    sb.AppendLine($"## {e.Description}");
                    sb.AppendLine($"# Setting type: {e.SettingType.Name}");
                    sb.AppendLine($"# Default value: {ToText(e.DefaultValue)}");
                    sb.AppendLine($"{e.Key} = {ToText(e.BoxedValue)}").AppendLine();
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath));
            File.WriteAllText(ConfigFilePath, sb.ToString());
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case bool b: return b ? "true" : "false";
                case float f: return f.ToString(CultureInfo.InvariantCulture);
                default: return System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static object Convert(string text, Type type)
        {
            if (type == typeof(KeyboardShortcut)) return KeyboardShortcut.Deserialize(text);
            if (type == typeof(bool)) return bool.Parse(text);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    public abstract class ConfigEntryBase
    {
        protected ConfigEntryBase(ConfigFile configFile, string section, string key, Type settingType, object defaultValue, string description)
        {
            ConfigFile = configFile;
            Section = section;
            Key = key;
            SettingType = settingType;
            DefaultValue = defaultValue;
            Description = description;
        }

        public ConfigFile ConfigFile { get; }
        public string Section { get; }
        public string Key { get; }
        public Type SettingType { get; }
        public object DefaultValue { get; }
        public string Description { get; }
        public abstract object BoxedValue { get; set; }
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        private T _value;

        internal ConfigEntry(ConfigFile configFile, string section, string key, T defaultValue, string description)
            : base(configFile, section, key, typeof(T), defaultValue, description)
        {
            _value = defaultValue;
        }

        /// <summary>Setting a new value saves the file.</summary>
        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                ConfigFile.Save();
            }
        }

        public override object BoxedValue
        {
            get => _value;
            set => _value = (T)value;
        }
    }

    public struct KeyboardShortcut
    {
        public KeyboardShortcut(KeyCode mainKey, params KeyCode[] modifiers)
        {
            MainKey = mainKey;
            Modifiers = modifiers ?? new KeyCode[0];
        }

        public KeyCode MainKey { get; }
        public IEnumerable<KeyCode> Modifiers { get; }

        /// <summary>The main key went down in this frame while every modifier is held.</summary>
        public bool IsDown()
            => MainKey != KeyCode.None && Input.GetKeyDown(MainKey) && (Modifiers ?? new KeyCode[0]).All(Input.GetKey);

        /// <summary>"E + LeftShift": the main key, then the modifiers.</summary>
        public override string ToString()
            => MainKey == KeyCode.None ? "Not set" : string.Join(" + ", new[] { MainKey }.Concat(Modifiers ?? new KeyCode[0]));

        public static KeyboardShortcut Deserialize(string str)
        {
            KeyCode[] keys = str.Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k.Trim())).ToArray();
            return keys.Length == 0 ? new KeyboardShortcut() : new KeyboardShortcut(keys[0], keys.Skip(1).ToArray());
        }
    }
}
