/*
 * Lists the three deck surfaces a DeckMaterial asset can be assigned to.
 */
namespace RenvoVik.Unity
{
    public enum DeckMaterialType
    {
        Graphic,
        Grip,
        Board
    }
}
