/*
 * Base fixture for the mod tests. Its constructor deletes the saved settings and starts the host,
 * and Dispose switches the mod off. Test bodies send string commands through Program.Run, and
 * Logged captures what those commands print. Helpers reach the deck object of the player's or the
 * replay's character customizer and read its mesh and material names. Parallel runs are disabled
 * because every test shares the static host, Console.Out and one settings file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host afresh, with no Settings.xml, and switches the mod off at its end.
/// </summary>
public abstract class ModTest : IDisposable
{
    /// <summary>
    /// The tests read this same file back to check what the mod saved.
    /// </summary>
    protected static readonly string SettingsPath = Path.Combine(AppContext.BaseDirectory, "Settings.xml");

    protected ModTest()
    {
        // File.Delete does nothing when the file is missing, so a first run needs no setup.
        File.Delete(SettingsPath);
        Program.Start();
    }

    public void Dispose() => Program.Run("off");

    protected static void Run(params string[] commands)
    {
        // Commands run in the order given, and an empty array runs nothing.
        foreach (var command in commands)
            Program.Run(command);
    }

    /// <summary>
    /// Runs the commands and returns what they wrote to the console.
    /// </summary>
    protected static string Logged(params string[] commands)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            Run(commands);
        }
        finally
        {
            // The restore sits in finally so that a throwing command does not leave later output
            // going into the capture writer.
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// Treats the first child of DeckParent as the deck object.
    /// </summary>
    protected static GameObject Deck(CharacterCustomizer customizer) => customizer.DeckParent.GetChild(0).gameObject;

    protected static CharacterCustomizer Player => PlayerController.Main.characterCustomizer;

    protected static CharacterCustomizer Replay => ReplayEditor.ReplayEditorController.Instance.playbackController.characterCustomizer;

    protected static string Mesh(CharacterCustomizer customizer) => Deck(customizer).GetComponent<MeshFilter>().mesh.name;

    /// <summary>
    /// Returns one entry for each MaterialController on the deck or its children.
    /// </summary>
    protected static string[] Materials(CharacterCustomizer customizer) =>
        Deck(customizer).GetComponentsInChildren<SkaterXL.Gear.MaterialController>().Select(m => m.material.name).ToArray();
}
