/*
 * Holds the deck shapes and deck materials loaded from an asset bundle embedded in the assembly as
 * a manifest resource. LoadAssetBundle reads the resource bytes, loads the bundle asynchronously,
 * refills both lists and then unloads the bundle while keeping the loaded assets.
 */
using RenvoVik.Unity;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace RenvoVik
{
    public static class Utility
    {
        public static List<DeckObject> DeckShapes = new List<DeckObject>();
        public static List<DeckMaterial> DeckMaterials = new List<DeckMaterial>();

        public static IEnumerator LoadAssetBundle()
        {
            var abCreateRequest = AssetBundle.LoadFromMemoryAsync(ExtractResources("RenvoVik.Resources.Renvovikdata"));

            yield return abCreateRequest;

            var assetBundle = abCreateRequest?.assetBundle;

            // A failed load leaves both lists as they were.
            if (assetBundle == null)
                yield break;

            // This runs at every enabling, so the lists are cleared first and hold each asset once.
            DeckShapes.Clear();
            DeckMaterials.Clear();
            DeckShapes.AddRange(assetBundle.LoadAllAssets<DeckObject>());
            DeckMaterials.AddRange(assetBundle.LoadAllAssets<DeckMaterial>());

            // Passing false frees the bundle itself but keeps the assets already loaded from it
            // usable.
            assetBundle.Unload(false);
        }

        public static byte[] ExtractResources(string filename)
        {
            using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filename))
            {
                // A missing resource gives null instead of bytes.
                if (manifestResourceStream == null) return null;
                var bytes = new byte[manifestResourceStream.Length];
                manifestResourceStream.Read(bytes, 0, bytes.Length);
                return bytes;
            }
        }
    }
}
