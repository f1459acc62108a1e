/*
 * Drives the mod through frames of the example host and checks its deck shapes and materials:
 * enabling fills Utility's lists from the mod's bundle without adding entries twice, F6 opens and
 * closes the window and the cursor with it, the tab field and arrow buttons switch panels, and
 * clicking a shape or material puts it on the decks.
 */
using System.Linq;
using RenvoVik;
using RenvoVik.Unity;
using UnityEngine;
using Xunit;

public class DeckTests : ModTest
{
    [Fact]
    public void EnablingFillsTheListsFromTheEmbeddedBundle()
    {
        // Cleared first so the asserts see only what enabling adds, in the order it was added.
        Utility.DeckShapes.Clear();
        Utility.DeckMaterials.Clear();

        Run("", "");

        Assert.Equal(new[] { "Popsicle", "Cruiser" }, Utility.DeckShapes.Select(d => d.Name));
        Assert.Equal(new[] { "Popsicle", "Cruiser" }, Utility.DeckShapes.Select(d => d.Mesh.name));
        Assert.Equal(new[] { DeckMaterialType.Graphic, DeckMaterialType.Grip, DeckMaterialType.Board }, Utility.DeckMaterials.Select(m => m.MaterialType));
        Assert.Equal(new[] { "Blank Graphic", "Blank Grip", "Blank Board" }, Utility.DeckMaterials.Select(m => m.Material.name));
    }

    [Fact]
    public void EnablingAgainLeavesEachEntryOnce()
    {
        // Switching off and on again leaves two shapes and three materials, so the second enable
        // adds nothing.
        Run("", "", "off", "on", "", "");

        Assert.Equal(2, Utility.DeckShapes.Count);
        Assert.Equal(3, Utility.DeckMaterials.Count);
    }

    [Fact]
    public void MenuKeyOpensAndClosesTheWindowAndRefreshesTheBoard()
    {
        Utility.DeckShapes.Clear();
        Assert.DoesNotContain("Exception", Logged("F6", ""));
        Assert.Equal("Stock Deck", Mesh(Player));

        Assert.StartsWith("window 9500 \"<b>RENVOVIK 1.0.0</b>\"", EngineLoop.Drawn[0]);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // With the mesh taken away, one more frame with the window open puts the first shape,
        // Popsicle, back.
        Deck(Player).GetComponent<MeshFilter>().mesh = null;
        Run("");

        Assert.Equal("Popsicle", Mesh(Player));

        Run("F6");

        Assert.Empty(EngineLoop.Drawn);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void FieldAndArrowsSwitchTabs()
    {
        Run("", "", "F6");
        Assert.Contains("  [<b>Popsicle</b>]", EngineLoop.Drawn);

        // RGUI.Field draws one button for each enum value, labelled with its name, so this click
        // picks the materials tab.
        Run("click DeckMaterials");
        Assert.Contains("  [<b>Blank Graphic</b>]", EngineLoop.Drawn);

        Run("click >");
        Assert.Contains("  [<b>Popsicle</b>]", EngineLoop.Drawn);

        Run("click <");
        Assert.Contains("  [<b>Blank Graphic</b>]", EngineLoop.Drawn);
        Assert.DoesNotContain("  [<b>Popsicle</b>]", EngineLoop.Drawn);
    }

    [Fact]
    public void ShapeButtonSavesTheShapeAndPutsItsMeshOnThePlayerDeck()
    {
        Run("", "", "F6", "click Cruiser");

        Assert.Equal("Cruiser", Main.Settings.LastUsedDeckShape);
        Assert.Equal("Cruiser", Mesh(Player));
        // A shape goes on the player deck only; the replay deck keeps the stock mesh.
        Assert.Equal("Stock Deck", Mesh(Replay));
    }

    [Fact]
    public void MaterialsGoOnTheirControllersOfBothDecksUntilDisabled()
    {
        // Each material goes on the controller of its own type, Graphic then Grip in child order;
        // Board covers both.
        Run("", "", "F6", "click DeckMaterials", "click Blank Graphic");
        Assert.Equal(new[] { "Blank Graphic", "Stock Grip" }, Materials(Player));
        Assert.Equal(new[] { "Blank Graphic", "Stock Grip" }, Materials(Replay));

        Run("click Blank Grip");
        Assert.Equal(new[] { "Blank Graphic", "Blank Grip" }, Materials(Player));
        Assert.Equal(new[] { "Blank Graphic", "Blank Grip" }, Materials(Replay));

        // Equipping a fresh stock deck after the click keeps Board on it; after disabling, a fresh
        // deck keeps the stock materials.
        Run("click Blank Board", "equip");
        Assert.Equal(new[] { "Blank Board", "Blank Board" }, Materials(Player));
        Assert.Equal(new[] { "Blank Board", "Blank Board" }, Materials(Replay));

        Run("click Disable Custom Material", "equip");
        Assert.Equal(new[] { "Stock Graphic", "Stock Grip" }, Materials(Player));
    }
}
