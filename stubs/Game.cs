// Stand-in for the game's own types that the mod reaches (global namespace, ReplayEditor,
// SkaterXL.Gear, SkaterXL.Data, SkaterXL.Core, GameManagement), and its level: a player, a replay
// playback and a gear preview, each with a customizer whose DeckParent holds one stock deck.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SkaterXL.Data;
using SkaterXL.Gear;
using UnityEngine;

public class CharacterCustomizer : MonoBehaviour
{
    public Transform DeckParent;
    private readonly List<BoardGearObject> equippedBoardGear = new List<BoardGearObject>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private GameObject InstantiateDeckPrefab(GameObject prefab, GearInfo gear)
    {
        return Object.Instantiate(prefab, DeckParent);
    }

    /// <summary>
    /// The new deck takes the old one's place under DeckParent.
    /// </summary>
    public void EquipDeck(GameObject prefab, GearInfo gear)
    {
        while (DeckParent.childCount > 0)
            Object.Destroy(DeckParent.GetChild(0).gameObject);
        InstantiateDeckPrefab(prefab, gear);
        equippedBoardGear.Add(new BoardGearObject { gearInfo = gear });
    }

    /// <summary>
    /// The board gear is loaded again one piece a frame, into the same list.
    /// </summary>
    public IEnumerator LoadBoardGear()
    {
        equippedBoardGear.Clear();
        foreach (var type in new[] { "Deck", "Griptape", "Trucks", "Wheels" })
        {
            equippedBoardGear.Add(new BoardGearObject { gearInfo = new GearInfo { type = type, name = "Stock" } });
            yield return null;
        }
    }
}

public class PlayerController
{
    public static PlayerController Main;
    public CharacterCustomizer characterCustomizer;
}

public class GearSelectionController
{
    public static GearSelectionController Instance;
    public CharacterCustomizer previewCustomizer;
}

namespace ReplayEditor
{
    public class ReplayEditorController
    {
        public static ReplayEditorController Instance;
        public ReplayPlaybackController playbackController;
    }

    public class ReplayPlaybackController
    {
        public CharacterCustomizer characterCustomizer;
    }
}

namespace SkaterXL.Gear
{
    public class BoardGearObject
    {
        public GearInfo gearInfo;
    }

    public class MaterialController : MonoBehaviour
    {
        public Material material;

        public void SetMaterial(Material mat) => material = mat;
    }
}

namespace SkaterXL.Data
{
    public class GearInfo
    {
        public string type;
        public string name;
    }
}

namespace SkaterXL.Core
{
    public static class LayerUtility
    {
        public const int Skateboard = 8;
    }
}

namespace GameManagement
{
    public class PlayState
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnEnter()
        {
        }
    }

    public class ReplayState
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnEnter()
        {
            var customizer = ReplayEditor.ReplayEditorController.Instance.playbackController.characterCustomizer;
            customizer.StartCoroutine(customizer.LoadBoardGear());
        }
    }

    /// <summary>
    /// The game's level, and the stock deck prefab that every deck is made from.
    /// </summary>
    public static class Level
    {
        public static GameObject DeckPrefab;

        public static void Load()
        {
            EngineLoop.LoadScene();
            DeckPrefab = new GameObject("Deck");
            DeckPrefab.AddComponent<MeshFilter>().mesh = new Mesh { name = "Stock Deck" };
            foreach (var part in new[] { "Graphic", "Grip" })
            {
                var child = new GameObject(part);
                child.AddComponent<MaterialController>().SetMaterial(new Material { name = "Stock " + part });
                child.transform.SetParent(DeckPrefab.transform);
            }
            PlayerController.Main = new PlayerController { characterCustomizer = Customizer("Player") };
            ReplayEditor.ReplayEditorController.Instance = new ReplayEditor.ReplayEditorController
            {
                playbackController = new ReplayEditor.ReplayPlaybackController { characterCustomizer = Customizer("Replay Playback") }
            };
            GearSelectionController.Instance = new GearSelectionController { previewCustomizer = Customizer("Gear Preview") };
        }

        private static CharacterCustomizer Customizer(string name)
        {
            var customizer = new GameObject(name).AddComponent<CharacterCustomizer>();
            customizer.DeckParent = new GameObject("DeckParent").transform;
            customizer.DeckParent.SetParent(customizer.transform);
            customizer.EquipDeck(DeckPrefab, new GearInfo { type = "Deck", name = "Stock" });
            return customizer;
        }
    }
}
