using HarmonyLib;
using SkaterXL.Core;
using SkaterXL.Data;
using UnityEngine;

namespace RenvoVik.Patches
{
    public class CharacterCustomizerPatch
    {
        [HarmonyPatch(typeof(CharacterCustomizer), "InstantiateDeckPrefab", typeof(GameObject), typeof(GearInfo))]
        public static class InstantiateDeckPrefabPatch
        {
            /// <summary>
            /// This replaces the game's method entirely: returning false skips the original, so
            /// anything it did beyond instantiating, naming and layering is not done here.
            /// </summary>
            private static bool Prefix(CharacterCustomizer __instance, ref GameObject prefab, ref GearInfo gear, ref GameObject __result)
            {
                var gameObject = Object.Instantiate(prefab, __instance.DeckParent);
                gameObject.name = gear.type + ": " + gear.name;

                // The saved shape's mesh is applied at creation time, so each newly spawned deck
                // already has the chosen shape. With no loaded shape of that name it keeps its own.
                var mesh = Main.RenvoVikController.GetDeckMesh(Main.Settings.LastUsedDeckShape);

                if (mesh != null)
                {
                    gameObject.GetComponent<MeshFilter>().mesh = mesh;
                }

                SetLayerRecursively(gameObject, LayerUtility.Skateboard);

                __result = gameObject;

                return false;
            }

            /// <summary>
            /// Every child gets the skateboard layer, not just the root.
            /// </summary>
            private static void SetLayerRecursively(GameObject go, int layer)
            {
                go.layer = layer;
                for (var i = 0; i < go.transform.childCount; i++)
                    SetLayerRecursively(go.transform.GetChild(i).gameObject, layer);
            }
        }
    }
}
