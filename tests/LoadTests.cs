/*
 * Checks the mod's load, enable and disable steps against the host that Program and EngineLoop
 * drive. The ModTest constructor starts every test with no settings file and the mod already
 * switched on, so these assertions see the state right after load. The Harmony patches owned by
 * "RenvoVik", the "RenvoVik" GameObject and its two controllers are checked as they appear, vanish
 * and reappear. Repeated toggles must not add duplicates.
 */
using System.Linq;
using GameManagement;
using HarmonyLib;
using RenvoVik;
using RenvoVik.Controller;
using UnityEngine;
using Xunit;

public class LoadTests : ModTest
{
    [Fact]
    public void LoadReadsSettingsAndHandsOverCallbacks()
    {
        Assert.Same(Program.Mod, Main.modEntry);
        Assert.Equal("RenvoVik", Main.modEntry.Info.Id);
        // The base constructor deleted Settings.xml, so these are the values read when no saved
        // file exists.
        Assert.Equal("Popsicle", Main.Settings.LastUsedDeckShape);
        Assert.Equal(KeyCode.F6, Main.Settings.MainMenu.keyCode);
        Assert.NotNull(Program.Mod.OnToggle);
        Assert.NotNull(Program.Mod.OnSaveGUI);
        Assert.NotNull(Program.Mod.OnGUI);
        // Active is already true when the test body begins, because Program.Start both loads and
        // enables the mod.
        Assert.True(Program.Mod.Active);
    }

    [Fact]
    public void EnablingPatchesAndCreatesTheKeptHostObject()
    {
        // Counts each patched method whose patch info lists the "RenvoVik" owner, and expects
        // exactly three.
        Assert.Equal(3, Harmony.GetAllPatchedMethods().Count(m => Harmony.GetPatchInfo(m).Owners.Contains("RenvoVik")));
        Assert.Equal("RenvoVik", Main.RenvoVikGo.name);
        Assert.Same(Main.RenvoVikController, Main.RenvoVikGo.GetComponent<RenvoVikController>());
        Assert.Same(Main.UIController, Main.RenvoVikGo.GetComponent<UIController>());

        EngineLoop.LoadScene();

        // The host object must still be in Scene after LoadScene has run.
        Assert.Contains(Main.RenvoVikGo, EngineLoop.Scene);
    }

    [Fact]
    public void DisablingUnpatchesAndDestroysTheHostObject()
    {
        // Dispose runs "off" again after this, so each teardown also covers switching off a mod
        // that is already off.
        Run("off");

        Assert.False(Harmony.HasAnyPatches("RenvoVik"));
        Assert.DoesNotContain(Main.RenvoVikGo, EngineLoop.Scene);
    }

    [Fact]
    public void ToggleToTheCurrentStateChangesNothing()
    {
        var host = Main.RenvoVikGo;

        // The mod is already on here, so this "on" repeats the current state and must reuse the
        // same host object, postfix and named object.
        Run("on");

        Assert.Same(host, Main.RenvoVikGo);
        Assert.Single(Harmony.GetPatchInfo(AccessTools.Method(typeof(PlayState), "OnEnter")).Postfixes);
        Assert.Single(EngineLoop.Scene, g => g.name == "RenvoVik");

        // A second "off" in a row must leave no patches behind and must not throw.
        Run("off", "off");

        Assert.False(Harmony.HasAnyPatches("RenvoVik"));
    }
}
