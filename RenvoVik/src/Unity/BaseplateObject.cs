using UnityEngine;

namespace RenvoVik.Unity
{
    /// <summary>
    /// Appears directly under the RenvoVik menu, not in a Baseplate submenu.
    /// </summary>
    [CreateAssetMenu(fileName = "New Baseplate", menuName = "RenvoVik/Baseplate")]
    public class BaseplateObject : ScriptableObject
    {
        public string Author;
        public string Name;
        public Mesh Mesh;
    }
}
