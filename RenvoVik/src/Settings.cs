/*
 * Persisted mod settings: the menu key, F6 by default, the window background colour and the last
 * chosen part names, of which LastUsedDeckShape selects the deck mesh.
 */
using System;
using UnityEngine;
using UnityModManagerNet;

namespace RenvoVik
{
    [Serializable]
    public class Settings : UnityModManager.ModSettings, IDrawable
    {
        public void OnChange() { }

        [Draw(DrawType.KeyBinding)]
        public KeyBinding MainMenu = new KeyBinding {keyCode = KeyCode.F6};
        public Color BGColor = new Color(0f, 0f, 0f);
        /// <summary>
        /// When no loaded shape has this name, the deck keeps its own mesh.
        /// </summary>
        public string LastUsedDeckShape = "Popsicle";
        public string LastUsedBasePlate = "Default";
        public string LastUsedTruckShape = "Default";
        public string LastUsedWheelShape = "Default";

        public override void Save(UnityModManager.ModEntry modEntry)
        {
            Save(this, modEntry);
        }
    }
}
