/*
 * Checks that settings changed in the manager panel are saved to Settings.xml and read back after
 * a restart: the last used deck shape and the main menu key.
 */
using System.IO;
using RenvoVik;
using UnityEngine;
using Xunit;

public class SettingsTests : ModTest
{
    [Fact]
    public void ClosingTheManagerWindowSavesAndTheNextStartReadsBack()
    {
        Run("", "", "F6", "click Cruiser", "F6", "umm", "umm");

        // The file must already hold the choice once the second "umm" has run.
        Assert.Contains("<LastUsedDeckShape>Cruiser</LastUsedDeckShape>", File.ReadAllText(SettingsPath));

        Run("off");
        // The settings file is not deleted before this restart, so the saved XML supplies the
        // values.
        Program.Start();
        Run("", "", "play");

        Assert.Equal("Cruiser", Main.Settings.LastUsedDeckShape);
        Assert.Equal("Cruiser", Mesh(Player));
    }

    [Fact]
    public void MenuKeyIsChangedInTheManagerPanel()
    {
        Run("umm");
        Assert.Contains("  MainMenu", EngineLoop.Drawn);

        Run("click F6", "F7", "umm");

        Assert.Equal(KeyCode.F7, Main.Settings.MainMenu.keyCode);
        Assert.Contains("<keyCode>F7</keyCode>", File.ReadAllText(SettingsPath));

        Run("off");
        Program.Start();
        Run("", "", "F6");
        // After the key changes, F6 draws nothing and only F7 opens the menu.
        Assert.Empty(EngineLoop.Drawn);

        Run("F7");
        Assert.Contains("RENVOVIK 1.0.0", EngineLoop.Drawn[0]);
    }
}
