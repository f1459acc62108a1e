/*
 * Swaps the skateboard deck's mesh and materials on the character customizer of the current game
 * state, using the shapes and materials that Utility loads from the embedded bundle. Start
 * launches that load. UpdateBoardValues resolves the saved shape name to a mesh and hands it to
 * UpdateDeckShape, which sets it at once in play or gear state but waits through a coroutine in
 * replay. After a shape change the stored custom material, when enabled, is reapplied, and the
 * material methods always write to both the play and the replay customizers.
 */
using SkaterXL.Gear;
using RenvoVik.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenvoVik.Controller
{
    public class RenvoVikController : MonoBehaviour
    {
        /// <summary>
        /// The UI's material menu sets this and HasCustomMaterial; both must be set for a material
        /// to be reapplied after a shape change.
        /// </summary>
        public DeckMaterial CurrentDeckMaterial = null;
        public bool HasCustomMaterial;

        private void Start()
        {
            StartCoroutine(Utility.LoadAssetBundle());
        }

        /// <summary>
        /// Picks a customizer by the first true flag, in the order play, replay, gear; for example
        /// (false, true, true) gives the replay one. With all flags false it returns null, which
        /// both callers log and stop on.
        /// </summary>
        private CharacterCustomizer GetCharacterCustomizer(bool playState, bool replayState, bool gearState)
        {
            if (playState)
            {
                return PlayerController.Main.characterCustomizer;
            }

            if (replayState)
            {
                return ReplayEditor.ReplayEditorController.Instance.playbackController.characterCustomizer;
            }

            if (gearState)
            {
                return GearSelectionController.Instance.previewCustomizer;
            }

            return null;
        }

        /// <summary>
        /// This returns null if no loaded shape has this name, for example before the bundle has
        /// finished loading.
        /// </summary>
        public Mesh GetDeckMesh(string shape)
        {
            return Utility.DeckShapes.Find(d => d.Name == shape)?.Mesh;
        }

        public void UpdateBoardValues(bool playState, bool replayState, bool gearState)
        {
            var customizer = GetCharacterCustomizer(playState, replayState, gearState);

            if (customizer == null)
            {
                Main.Log("No Character Customizer found.");
                return;
            }

            var mesh = GetDeckMesh(Main.Settings.LastUsedDeckShape);

            // With no loaded shape of the saved name the deck is left as it is.
            if (mesh == null)
            {
                return;
            }

            UpdateDeckShape(playState, replayState, gearState, mesh);
        }

        public void UpdateDeckShape(bool playState, bool replayState, bool gearState, Mesh mesh)
        {
            var customizer = GetCharacterCustomizer(playState, replayState, gearState);

            if (customizer == null)
            {
                Main.Log("No Character Customizer found.");
                return;
            }

            if (replayState == false)
            {
                // Only the first child of DeckParent is treated as the deck and gets the new mesh.
                customizer.DeckParent.GetChild(0).GetComponent<MeshFilter>().mesh = mesh;

                // Clearing either the flag or the stored material through the menu leaves the
                // deck's current materials untouched here.
                if (HasCustomMaterial == true)
                {
                    if (CurrentDeckMaterial != null)
                    {
                        SetMaterial(CurrentDeckMaterial);
                    }
                }
            }
            else
            {
                StartCoroutine(UpdateReplayDeckShape(customizer, mesh));
            }
        }

        /// <summary>
        /// Reads the customizer's private equippedBoardGear list through Harmony's Traverse once,
        /// then waits until its count is no longer 1, then no longer 2, then no longer 3, before
        /// setting the mesh. The list object is captured, so each wait rechecks its Count every
        /// frame. A wait passes at once if the count already differs; for example a count of 0
        /// clears all three immediately, while a count of 2 holds at the second wait.
        /// </summary>
        IEnumerator UpdateReplayDeckShape(CharacterCustomizer customizer, Mesh mesh)
        {
            var equippedBoardGear = HarmonyLib.Traverse.Create(customizer).Field("equippedBoardGear").GetValue<List<BoardGearObject>>();

            yield return new WaitWhile(() => equippedBoardGear.Count == 1);

            Main.Log("1.");

            yield return new WaitWhile(() => equippedBoardGear.Count == 2);

            Main.Log("2.");

            yield return new WaitWhile(() => equippedBoardGear.Count == 3);
            
            Main.Log("3.");
            
            customizer.DeckParent.GetChild(0).GetComponent<MeshFilter>().mesh = mesh;

            if (HasCustomMaterial == true)
            {
                Main.Log("Has mustom material.");

                if (CurrentDeckMaterial != null)
                {
                    Main.Log("Current material is not null.");

                    SetMaterial(CurrentDeckMaterial);

                    Main.Log("Applied custom material.");
                }
            }
        }

        /// <summary>
        /// Each branch forwards to the matching apply method, and all of those write to both the
        /// play and the replay deck.
        /// </summary>
        private void SetMaterial(DeckMaterial deckMaterial)
        {
            if (deckMaterial.MaterialType == DeckMaterialType.Graphic)
            {
                Main.RenvoVikController.UpdateGraphicMaterial(deckMaterial.Material);
            }

            if (deckMaterial.MaterialType == DeckMaterialType.Grip)
            {
                Main.RenvoVikController.UpdateGripMaterial(deckMaterial.Material);
            }

            if (deckMaterial.MaterialType == DeckMaterialType.Board)
            {
                Main.RenvoVikController.UpdateBoardMaterial(deckMaterial.Material);
            }
        }

        /// <summary>
        /// Sets the material on the first MaterialController under the deck, first in play and then
        /// in replay. Both customizers are used directly, so a play and a replay customizer must
        /// both be available when this runs.
        /// </summary>
        public void UpdateGraphicMaterial(Material mat)
        {
            var playCustomizer = GetCharacterCustomizer(true, false, false);
            var playMaterialControllers = playCustomizer.DeckParent.GetChild(0).GetComponentsInChildren<MaterialController>();

            playMaterialControllers[0].SetMaterial(mat);

            var replayCustomizer = GetCharacterCustomizer(false, true, false);
            var replayMaterialControllers = replayCustomizer.DeckParent.GetChild(0).GetComponentsInChildren<MaterialController>();

            replayMaterialControllers[0].SetMaterial(mat);
        }

        /// <summary>
        /// Like the graphic case but at index 1, so each deck needs at least two
        /// MaterialControllers.
        /// </summary>
        public void UpdateGripMaterial(Material mat)
        {
            var playCustomizer = GetCharacterCustomizer(true, false, false);
            var playMaterialControllers = playCustomizer.DeckParent.GetChild(0).GetComponentsInChildren<MaterialController>();

            playMaterialControllers[1].SetMaterial(mat);

            var replayCustomizer = GetCharacterCustomizer(false, true, false);
            var replayMaterialControllers = replayCustomizer.DeckParent.GetChild(0).GetComponentsInChildren<MaterialController>();

            replayMaterialControllers[1].SetMaterial(mat);
        }

        /// <summary>
        /// Applies the one material to every MaterialController under the deck, in play and then in
        /// replay.
        /// </summary>
        public void UpdateBoardMaterial(Material mat)
        {
            var playCustomizer = GetCharacterCustomizer(true, false, false);
            var playMaterialControllers = playCustomizer.DeckParent.GetChild(0).GetComponentsInChildren<MaterialController>();

            foreach (var controller in playMaterialControllers)
            {
                controller.SetMaterial(mat);
            }

            var replayCustomizer = GetCharacterCustomizer(false, true, false);
            var replayMaterialControllers = replayCustomizer.DeckParent.GetChild(0).GetComponentsInChildren<MaterialController>();

            foreach (var controller in replayMaterialControllers)
            {
                controller.SetMaterial(mat);
            }
        }
    }
}
