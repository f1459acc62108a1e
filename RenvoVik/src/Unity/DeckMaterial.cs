using UnityEngine;

namespace RenvoVik.Unity
{
    /// <summary>
    /// The menu path is shared with the deck mesh entry under RenvoVik/Deck.
    /// </summary>
    [CreateAssetMenu(fileName = "New Deck Material", menuName = "RenvoVik/Deck/Material")]
    public class DeckMaterial : ScriptableObject
    {
        /// <summary>
        /// Defaults to Graphic, the first enum value, when a new asset is created.
        /// </summary>
        public DeckMaterialType MaterialType;
        public Material Material;
    }
}
