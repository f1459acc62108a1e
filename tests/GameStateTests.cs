/*
 * Checks what the mod does when the game enters play or replay and when a deck is equipped, using
 * the saved shape and the chosen material.
 */
using System.Linq;
using RenvoVik;
using UnityEngine;
using Xunit;

public class GameStateTests : ModTest
{
    [Fact]
    public void EnteringPlayPutsTheSavedShapeOnThePlayerDeck()
    {
        Run("", "");
        Main.Settings.LastUsedDeckShape = "Cruiser";

        Run("play");

        Assert.Equal("Cruiser", Mesh(Player));
    }

    [Fact]
    public void EnteringPlayWithNoCustomizerLogs()
    {
        Run("", "");
        PlayerController.Main.characterCustomizer = null;
        Assert.Contains("[RenvoVik] No Character Customizer found.", Logged("play"));
    }

    [Fact]
    public void EnteringReplayWaitsForTheBoardGearThenPutsShapeAndMaterialOnTheReplayDeck()
    {
        Run("", "");
        Main.Settings.LastUsedDeckShape = "Cruiser";
        Main.RenvoVikController.HasCustomMaterial = true;
        Main.RenvoVikController.CurrentDeckMaterial = Utility.DeckMaterials[0];

        // LoadBoardGear adds one piece a frame: Deck at once, then Griptape and Trucks in the next
        // two frames, so the replay deck stays stock until the frame that adds Wheels.
        Run("replay", "", "");

        Assert.Equal("Stock Deck", Mesh(Replay));
        Assert.Equal("Stock Graphic", Materials(Replay)[0]);

        Run("");

        Assert.Equal("Cruiser", Mesh(Replay));
        Assert.Equal("Blank Graphic", Materials(Replay)[0]);
        Assert.Equal("Stock Deck", Mesh(Player));
    }

    [Fact]
    public void EquippedDeckIsNamedShapedAndLayered()
    {
        Utility.DeckShapes.Clear();
        Run("equip");

        Assert.Equal("Stock Deck", Mesh(Player));
        // Three objects, the deck and both of its children, are on the Skateboard layer even while
        // no shapes are loaded.
        Assert.Equal(3, Deck(Player).GetComponentsInChildren<Transform>().Count(t => t.gameObject.layer == SkaterXL.Core.LayerUtility.Skateboard));

        Run("", "", "equip");

        // After two more frames, the equipped deck is named from the gear, type then name, and
        // takes the first shape, Popsicle.
        Assert.Equal("Deck: Stock", Deck(Player).name);
        Assert.Equal("Popsicle", Mesh(Player));
        Assert.Equal(3, Deck(Player).GetComponentsInChildren<Transform>().Count(t => t.gameObject.layer == SkaterXL.Core.LayerUtility.Skateboard));
    }
}
