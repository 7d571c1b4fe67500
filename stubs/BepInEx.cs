// Stand-in for BepInEx, the game's mod loader: the members the plugin calls and the loader's part.
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BepInPlugin : Attribute
    {
        public readonly string GUID;
        public readonly string Name;

        public BepInPlugin(string guid, string name, string version) => (GUID, Name) = (guid, name);
    }

    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var info = GetType().GetCustomAttribute<BepInPlugin>()!;
            Logger = new ManualLogSource(info.Name);
            Config = new ConfigFile(Path.Combine("BepInEx", "config", info.GUID + ".cfg"));
        }

        protected ManualLogSource Logger { get; }

        protected ConfigFile Config { get; }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        // Creates each plugin and runs its Awake, as the loader and Unity do.
        public static void Load(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => t.IsDefined(typeof(BepInPlugin))))
            {
                var plugin = Activator.CreateInstance(type, true);
                // Unlike BepInEx, which adds each plugin as a component and lets Unity call Awake
                // at any access level, this stub creates it with Activator and invokes only a
                // non-public Awake, so a public Awake would not run.
                type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(plugin, null);
            }
        }
    }
}

namespace BepInEx.Logging
{
    public sealed class ManualLogSource(string sourceName)
    {
        public void LogError(object data) => Console.Error.WriteLine($"[Error: {sourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public sealed class ConfigEntry<T>(T value)
    {
        public T Value { get; set; } = value;
    }

    public sealed class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<(string, string), string> saved = new();
        private readonly List<(string Section, string Text)> bound = new();

        public ConfigFile(string path)
        {
            this.path = path;
            var section = "";
            foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : [])
            {
                var text = line.Trim();
                if (text.StartsWith('['))
                {
                    section = text.Trim('[', ']');
                }
                else if (!text.StartsWith('#') && text.Split('=', 2) is [var key, var value])
                {
                    saved[(section, key.Trim())] = value.Trim();
                }
            }
        }

        // The value saved in the file wins; the default stands where there is none or it does not parse.
        public ConfigEntry<bool> Bind(string section, string key, bool defaultValue, string description)
        {
            // Only bool entries bind here, unlike the generic Bind of BepInEx.
            var entry = new ConfigEntry<bool>(
                saved.TryGetValue((section, key), out var text) && bool.TryParse(text, out var value) ? value : defaultValue);
            bound.Add((section, $"\n## {description}\n# Default value: {defaultValue}\n{key} = {entry.Value}\n"));
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllText(path, string.Concat(
                bound.GroupBy(b => b.Section).Select(g => $"[{g.Key}]\n" + string.Concat(g.Select(b => b.Text)))));
            return entry;
        }
    }
}
