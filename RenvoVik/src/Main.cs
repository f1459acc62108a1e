/*
 * Serves as the Unity Mod Manager entry point: Load reads the settings and registers the GUI, save
 * and toggle callbacks. Enabling applies every Harmony patch in this assembly and creates a
 * GameObject carrying RenvoVikController and UIController, which other classes reach through these
 * static fields. Disabling removes the patches and destroys that object.
 */
using HarmonyLib;
using UnityEngine;
using UnityModManagerNet;
using RenvoVik.Controller;
using System.Reflection;

namespace RenvoVik
{
    public static class Main
    {
        public static string Version = "1.0.0";
        public const string RENVOVIKLABEL = "[RenvoVik] ";
        public static Harmony HarmonyInstance;
        public static Settings Settings;
        public static UnityModManager.ModEntry modEntry;
        public static GameObject RenvoVikGo;
        public static RenvoVikController RenvoVikController;
        public static UIController UIController;
        public static bool enabled;

        private static bool Load(UnityModManager.ModEntry modEntry)
        {
            Settings = UnityModManager.ModSettings.Load<Settings>(modEntry);
            modEntry.OnGUI = OnGUI;
            modEntry.OnSaveGUI = OnSaveGUI;
            modEntry.OnToggle = OnToggle;

            Main.modEntry = modEntry;

            return true;
        }

        private static void OnGUI(UnityModManager.ModEntry modEntry)
        {
            Settings.Draw(modEntry);
        }

        private static void OnSaveGUI(UnityModManager.ModEntry modEntry)
        {
            Settings.Save(modEntry);
        }

        private static bool OnToggle(UnityModManager.ModEntry modEntry, bool value)
        {
            // A toggle to the state already held returns early, so patches and the GameObject are
            // not created twice.
            if (value == enabled)
            {
                return true;
            }

            enabled = value;

            if (enabled)
            {
                HarmonyInstance = new Harmony(modEntry.Info.Id);
                HarmonyInstance.PatchAll(Assembly.GetExecutingAssembly());

                RenvoVikGo = new GameObject("RenvoVik");
                RenvoVikController = RenvoVikGo.AddComponent<RenvoVikController>();
                UIController = RenvoVikGo.AddComponent<UIController>();

                // Keeps both controllers alive across scene loads.
                Object.DontDestroyOnLoad(RenvoVikGo);
            }
            else
            {
                HarmonyInstance.UnpatchAll(HarmonyInstance.Id);
                Object.Destroy(RenvoVikGo);
            }
            return true;
        }
        /// <summary>
        /// Prefixes every message with the mod label.
        /// </summary>
        public static void Log(object message) => UnityModManager.Logger.Log($"{RENVOVIKLABEL}{message}");
    }
}
