/*
 * Draws the mod window that lets the player pick a deck shape or a deck material, opened and
 * closed by the key bound in Settings. Update toggles the window on that key and, while it is
 * open, asks RenvoVikController every frame to reapply the saved shape to the play deck. OnGUI
 * draws the window only while it is open, and MainMenu shows one of two tabs chosen by
 * CurrentMenuTabEnum. Picking a shape saves its name to Settings and applies it; picking a
 * material stores it on the controller so later shape changes reapply it.
 */
using RapidGUI;
using RenvoVik.Unity;
using System;
using UnityEngine;

namespace RenvoVik.Controller
{
    public class UIController : MonoBehaviour
    {
        public Rect MainMenuRect;
        public bool showDeckMenu = false;
        private string Title = "";
        private MenuTab CurrentMenuTabEnum = MenuTab.DeckShapes;

        private void Start()
        {
            Title = "RENVOVIK " + Main.Version;
            // The window's top sits at half the screen height minus 370.5, with the halving done
            // in integers; for example a 1080 or 1081 pixel height both give 540 - 370.5 = 169.5.
            MainMenuRect = new Rect(15f, Screen.currentResolution.height / 2 - 370.5f, 400f, 200f);
        }

        private void Update()
        {
            // Opening returns before the per-frame update below, so that frame skips it; closing
            // falls through, and the check below then sees the window closed.
            if (UnityEngine.Input.GetKeyDown(Main.Settings.MainMenu.keyCode))
            {
                if (!showDeckMenu)
                {
                    Open();
                    return;
                }
                else
                {
                    Close();
                }
            }

            if (showDeckMenu == true)
            {
                // Keeps the play deck on the saved shape for every frame the menu is open.
                Main.RenvoVikController.UpdateBoardValues(true, false, false);
            }
        }

        private void Open()
        {
            showDeckMenu = true;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        private void Close()
        {
            // Closing hides the cursor but leaves its lock state as Open set it.
            showDeckMenu = false;
            Cursor.visible = false;
        }

        private void OnGUI()
        {
            if (!showDeckMenu)
            {
                return;
            }

            GUI.backgroundColor = Main.Settings.BGColor;
            // The returned rect is stored back so the window keeps the position it was dragged to.
            MainMenuRect = GUILayout.Window(9500, MainMenuRect, MainMenu, $"<b>{Title}</b>");
        }

        private void MainMenu(int windowID)
        {
            GUI.backgroundColor = Color.black;
            // Dragging works from the top 20 pixels across the whole width.
            GUI.DragWindow(new Rect(0f, 0f, 10000f, 20f));

            DrawSelectionControls();

            if (CurrentMenuTabEnum == MenuTab.DeckShapes)
            {
                DeckMenu();
            }

            if (CurrentMenuTabEnum == MenuTab.DeckMaterials)
            {
                DeckMaterialMenu();
            }
        }

        private void DrawSelectionControls()
        {
            GUILayout.BeginHorizontal();

            CurrentMenuTabEnum = RGUI.Field(CurrentMenuTabEnum, "Current Selection:");

            // With only two tabs, both arrows switch to the other tab, so either button does the
            // same thing.
            if (GUILayout.Button("<b><</b>", GUILayout.Width(30), GUILayout.Height(21)))
            {
                switch (CurrentMenuTabEnum)
                {
                    case MenuTab.DeckShapes: CurrentMenuTabEnum = MenuTab.DeckMaterials; break;
                    case MenuTab.DeckMaterials: CurrentMenuTabEnum = MenuTab.DeckShapes; break;
                }
            }

            if (GUILayout.Button("<b>></b>", GUILayout.Width(30), GUILayout.Height(21)))
            {
                switch (CurrentMenuTabEnum)
                {
                    case MenuTab.DeckShapes: CurrentMenuTabEnum = MenuTab.DeckMaterials; break;
                    case MenuTab.DeckMaterials: CurrentMenuTabEnum = MenuTab.DeckShapes; break;
                }
            }

            GUILayout.EndHorizontal();
        }

        private void DeckMenu()
        {
            if (Utility.DeckShapes.Count > 0)
            {
                foreach (var obj in Utility.DeckShapes)
                {
                    if (GUILayout.Button($"<b>{obj.Name}</b>", GUILayout.Height(21)))
                    {
                        // The name is stored before applying so that the per-frame update and the
                        // state-entry patches keep choosing this shape.
                        Main.Settings.LastUsedDeckShape = obj.Name;
                        Main.RenvoVikController.UpdateDeckShape(true, false, false, obj.Mesh);
                    }
                }
            }
        }

        private void DeckMaterialMenu()
        {
            if (Utility.DeckMaterials.Count > 0)
            {
                foreach (var material in Utility.DeckMaterials)
                {
                    if (GUILayout.Button($"<b>{material.Material.name}</b>", GUILayout.Height(21)))
                    {
                        // Each type sets the same two controller fields and then calls its own
                        // apply method; a material has one type, so one branch runs.
                        if (material.MaterialType == DeckMaterialType.Graphic)
                        {
                            Main.RenvoVikController.HasCustomMaterial = true;
                            Main.RenvoVikController.CurrentDeckMaterial = material;
                            Main.RenvoVikController.UpdateGraphicMaterial(material.Material);
                        }

                        if (material.MaterialType == DeckMaterialType.Grip)
                        {
                            Main.RenvoVikController.HasCustomMaterial = true;
                            Main.RenvoVikController.CurrentDeckMaterial = material;
                            Main.RenvoVikController.UpdateGripMaterial(material.Material);
                        }

                        if (material.MaterialType == DeckMaterialType.Board)
                        {
                            Main.RenvoVikController.HasCustomMaterial = true;
                            Main.RenvoVikController.CurrentDeckMaterial = material;
                            Main.RenvoVikController.UpdateBoardMaterial(material.Material);
                        }
                    }
                }
            }

            // Only the stored material is cleared; materials already on the deck stay until
            // something else replaces them.
            if (GUILayout.Button("<b>Disable Custom Material</b>"))
            {
                Main.RenvoVikController.HasCustomMaterial = false;
                Main.RenvoVikController.CurrentDeckMaterial = null;
            }
        }

        private enum MenuTab
        {
            DeckShapes,
            DeckMaterials
        }
    }
}
