using UnityEngine;

namespace CyneDor.Unity
{
    /// <summary>
    /// Adds a Create menu entry under RenvoVik/Wheels even though this class sits in the CyneDor
    /// namespace.
    /// </summary>
    [CreateAssetMenu(fileName = "New Wheels", menuName = "RenvoVik/Wheels/Mesh")]
    public class WheelObject : ScriptableObject
    {
        public string Author;
        public string Name;
        public Mesh Mesh;
    }
}
