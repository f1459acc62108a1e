/*
 * Holds one truck mesh, with its author and name, created from the RenvoVik/Trucks menu.
 */
using UnityEngine;

namespace RenvoVik.Unity
{
    [CreateAssetMenu(fileName = "New Trucks", menuName = "RenvoVik/Trucks/Mesh")]
    public class TruckObject : ScriptableObject
    {
        public string Author;
        public string Name;
        public Mesh Mesh;
    }
}
