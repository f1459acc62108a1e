// The start: loads the mod through the Unity Mod Manager stand-in from this program's folder, sets
// up the game's stand-in level, then runs one frame for each command line read from standard input
// and prints what the frame drew and each customizer's deck.
using System;
using System.Linq;
using GameManagement;
using SkaterXL.Data;
using SkaterXL.Gear;
using UnityEngine;
using UnityModManagerNet;

public static class Program
{
    /// <summary>
    /// Set once by Start; assigning its Active from Run goes through the mod's OnToggle, which may
    /// refuse the switch.
    /// </summary>
    public static UnityModManager.ModEntry Mod;

    public static void Main()
    {
        Start();
        Console.WriteLine("Commands: on, off, a key (F6), click TEXT, play, replay, equip, umm, or an empty line.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // An exception thrown before Run reaches its frame skips that frame, so Drawn
                // still holds the previous frame's lines when they are printed.
                Run(line.Trim());
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Console.WriteLine(string.Join(Environment.NewLine, EngineLoop.Drawn));
            Console.WriteLine("player:       " + Describe(PlayerController.Main.characterCustomizer));
            Console.WriteLine("replay:       " + Describe(ReplayEditor.ReplayEditorController.Instance.playbackController.characterCustomizer));
            Console.WriteLine("gear preview: " + Describe(GearSelectionController.Instance.previewCustomizer));
        }
    }

    public static void Start()
    {
        Level.Load();
        // The level is set up first, so the customizers and the deck prefab exist when the mod's
        // entry method runs.
        Mod = UnityModManager.LoadMod(AppContext.BaseDirectory);
    }

    /// <summary>
    /// Runs one frame for the command.
    /// </summary>
    public static void Run(string command)
    {
        // Enum.TryParse is case-sensitive and also takes digits: "F6" gives KeyCode.F6, "f6" is
        // unknown, and "5" gives KeyCode.B; on failure key is None again.
        var key = KeyCode.None;
        string click = null;
        if (command == "on" || command == "off")
            Mod.Active = command == "on";
        else if (command == "play")
            new PlayState().OnEnter();
        else if (command == "replay")
            new ReplayState().OnEnter();
        else if (command == "equip")
            PlayerController.Main.characterCustomizer.EquipDeck(Level.DeckPrefab, new GearInfo { type = "Deck", name = "Stock" });
        else if (command == "umm")
            UnityModManager.UI.Instance.ToggleWindow();
        else if (command.StartsWith("click "))
            click = command.Substring(6);
        else if (command != "" && !Enum.TryParse(command, out key))
            Console.WriteLine("Unknown command: " + command);
        // Each command that doesn't throw ends in one frame, run after the state change above, so
        // "play" calls OnEnter and then runs a frame.
        EngineLoop.Frame(key, click);
    }

    /// <summary>
    /// Reads the first child of DeckParent; a stock deck reads "Deck(Clone) | mesh Stock Deck |
    /// materials Stock Graphic, Stock Grip | layers 0 0 0", as only the clone's root gets the
    /// suffix.
    /// </summary>
    private static string Describe(CharacterCustomizer customizer)
    {
        if (customizer == null || customizer.DeckParent.childCount == 0)
            return "no deck";
        var deck = customizer.DeckParent.GetChild(0).gameObject;
        var materials = deck.GetComponentsInChildren<MaterialController>().Select(m => m.material?.name);
        var layers = deck.GetComponentsInChildren<Transform>().Select(t => t.gameObject.layer);
        return $"{deck.name} | mesh {deck.GetComponent<MeshFilter>().mesh?.name} | materials {string.Join(", ", materials)} | layers {string.Join(" ", layers)}";
    }
}
