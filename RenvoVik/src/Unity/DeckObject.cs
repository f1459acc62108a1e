/*
 * Holds one deck mesh, with its author and name, as a Unity asset.
 */
using UnityEngine;

namespace RenvoVik.Unity
{
    [CreateAssetMenu(fileName = "New Deck", menuName = "RenvoVik/Deck/Mesh")]
    public class DeckObject : ScriptableObject
    {
        public string Author;
        public string Name;
        public Mesh Mesh;
    }
}
