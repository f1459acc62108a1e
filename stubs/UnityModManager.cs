// Stand-in for Unity Mod Manager (UnityModManagerNet): it reads a mod's Info.json, loads its
// assembly, calls its entry method and switches it on; it keeps its settings as XML, logs to the
// console and draws the mod's settings panel in its window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using UnityEngine;

namespace UnityModManagerNet
{
    public static class UnityModManager
    {
        public static readonly List<ModEntry> modEntries = new List<ModEntry>();

        /// <summary>
        /// Loads the mod whose Info.json is in the folder, as at the game's start.
        /// </summary>
        public static ModEntry LoadMod(string path)
        {
            ModInfo info;
            using (var stream = File.OpenRead(System.IO.Path.Combine(path, "Info.json")))
                info = (ModInfo)new DataContractJsonSerializer(typeof(ModInfo)).ReadObject(stream);
            var entry = new ModEntry { Info = info, Path = path };
            modEntries.RemoveAll(m => m.Info.Id == info.Id);
            modEntries.Add(entry);
            if (UI.Instance == null)
            {
                UI.Instance = new GameObject("UnityModManager").AddComponent<UI>();
                UnityEngine.Object.DontDestroyOnLoad(UI.Instance.gameObject);
            }
            var assembly = Assembly.LoadFrom(System.IO.Path.Combine(path, info.AssemblyName));
            var split = info.EntryMethod.LastIndexOf('.');
            var load = assembly.GetType(info.EntryMethod.Substring(0, split))
                .GetMethod(info.EntryMethod.Substring(split + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if ((bool)load.Invoke(null, new object[] { entry }))
                entry.Active = true;
            return entry;
        }

        [DataContract]
        public class ModInfo
        {
            [DataMember] public string Id;
            [DataMember] public string AssemblyName;
            [DataMember] public string EntryMethod;
        }

        public class ModEntry
        {
            public ModInfo Info;
            public string Path;
            public Func<ModEntry, bool, bool> OnToggle;
            public Action<ModEntry> OnGUI;
            public Action<ModEntry> OnSaveGUI;
            private bool active;

            /// <summary>
            /// Each switch is handed to the mod's OnToggle, which may refuse it.
            /// </summary>
            public bool Active
            {
                get => active;
                set
                {
                    if (OnToggle == null || OnToggle(this, value))
                        active = value;
                }
            }
        }

        public abstract class ModSettings
        {
            public abstract void Save(ModEntry modEntry);

            public static void Save<T>(T data, ModEntry modEntry) where T : ModSettings, new()
            {
                using (var stream = File.Create(System.IO.Path.Combine(modEntry.Path, "Settings.xml")))
                    new XmlSerializer(typeof(T)).Serialize(stream, data);
            }

            public static T Load<T>(ModEntry modEntry) where T : ModSettings, new()
            {
                var path = System.IO.Path.Combine(modEntry.Path, "Settings.xml");
                if (!File.Exists(path))
                    return new T();
                using (var stream = File.OpenRead(path))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static class Logger
        {
            public static void Log(string str) => Console.WriteLine(str);
        }

        /// <summary>
        /// The manager's window: while it is open each mod's OnGUI draws its panel every frame, and
        /// closing it calls each mod's OnSaveGUI.
        /// </summary>
        public class UI : MonoBehaviour
        {
            public static UI Instance;
            public bool Opened;

            public void ToggleWindow()
            {
                Opened = !Opened;
                if (!Opened)
                    modEntries.ForEach(m => m.OnSaveGUI?.Invoke(m));
            }

            private void OnGUI()
            {
                if (Opened)
                    modEntries.ForEach(m =>
                    {
                        GUILayout.Label($"Unity Mod Manager: {m.Info.Id}");
                        m.OnGUI?.Invoke(m);
                    });
            }
        }
    }

    public interface IDrawable
    {
        void OnChange();
    }

    public enum DrawType
    {
        KeyBinding
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class DrawAttribute : Attribute
    {
        public DrawType Type;

        public DrawAttribute(DrawType type) => Type = type;
    }

    public class KeyBinding
    {
        public KeyCode keyCode;
        private bool waiting;

        /// <summary>
        /// A button with the key's name; once clicked, the next key pressed becomes the key.
        /// </summary>
        internal bool Draw()
        {
            if (GUILayout.Button(waiting ? "Press a key" : keyCode.ToString()))
                waiting = true;
            var pressed = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().FirstOrDefault(Input.GetKeyDown);
            if (!waiting || pressed == KeyCode.None)
                return false;
            keyCode = pressed;
            waiting = false;
            return true;
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// Draws each [Draw] field of the settings, and calls OnChange when one is changed.
        /// </summary>
        public static void Draw<T>(this T instance, UnityModManager.ModEntry mod) where T : class, IDrawable
        {
            foreach (var field in typeof(T).GetFields())
            {
                var draw = field.GetCustomAttribute<DrawAttribute>();
                if (draw == null)
                    continue;
                GUILayout.Label(field.Name);
                if (draw.Type == DrawType.KeyBinding && ((KeyBinding)field.GetValue(instance)).Draw())
                    instance.OnChange();
            }
        }
    }
}
