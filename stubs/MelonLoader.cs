// Stand-in for MelonLoader: only the members that the mods call. Preferences are kept in
// UserData/MelonPreferences.cfg under the working folder as [Category] and Key = value lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MelonLoader
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class MelonInfoAttribute : Attribute
    {
        public Type SystemType { get; }
        public string Name { get; }

        /// <summary>
        /// The version and author arguments are dropped here, while MelonLoader's attribute keeps
        /// them as Version and Author.
        /// </summary>
        public MelonInfoAttribute(Type type, string name, string version, string author)
        {
            SystemType = type;
            Name = name;
        }
    }

    public abstract class MelonBase
    {
        public static readonly List<MelonBase> RegisteredMelons = new();
        public MelonInfoAttribute Info { get; set; }
        public MelonLogger.Instance LoggerInstance { get; set; }

        public virtual void OnInitializeMelon() { }
        public virtual void OnUpdate() { }
        public virtual void OnGUI() { }
        public virtual void OnSceneWasUnloaded(int buildIndex, string sceneName) { }
    }

    public abstract class MelonMod : MelonBase { }

    public static class MelonLogger
    {
        public sealed class Instance
        {
            readonly string _name;
            public Instance(string name) { _name = name; }
            public void Msg(string text) => Console.WriteLine($"[{_name}] {text}");
        }
    }

    public static class MelonPreferences
    {
        internal static readonly string FilePath = Path.Combine("UserData", "MelonPreferences.cfg");

        public static MelonPreferences_Category CreateCategory(string id, string displayName) => new(id);
    }

    public sealed class MelonPreferences_Category
    {
        readonly string _id;
        readonly List<(string Id, Func<object> Value)> _entries = new();
        // The key = value pairs of this category in the file, read when the category is created.
        readonly Dictionary<string, string> _saved = new();

        internal MelonPreferences_Category(string id)
        {
            _id = id;
            if (!File.Exists(MelonPreferences.FilePath)) return;
            string section = null;
            foreach (var raw in File.ReadAllLines(MelonPreferences.FilePath))
            {
                var line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("[")) section = line.Trim('[', ']');
                else if (section == id && eq > 0) _saved[line[..eq].Trim()] = line[(eq + 1)..].Trim();
            }
        }

        public MelonPreferences_Entry<T> CreateEntry<T>(string id, T defaultValue, string displayName, string description)
        {
            var entry = new MelonPreferences_Entry<T> { Value = defaultValue };
            if (_saved.TryGetValue(id, out var saved)) entry.Value = (T)Convert.ChangeType(saved, typeof(T));
            _entries.Add((id, () => entry.Value));
            return entry;
        }

        /// <summary>
        /// Unlike MelonLoader, this rewrites the whole file with only this category's entries, so
        /// any other category saved there is lost, and printMessage is ignored.
        /// </summary>
        public void SaveToFile(bool printMessage)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(MelonPreferences.FilePath));
            File.WriteAllLines(MelonPreferences.FilePath,
                _entries.Select(e => $"{e.Id} = {e.Value()}").Prepend($"[{_id}]"));
        }
    }

    public sealed class MelonPreferences_Entry<T>
    {
        public T Value { get; set; }
    }
}
