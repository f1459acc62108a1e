// Stand-in for the Unity engine (UnityEngine): objects, components, the frame loop, coroutines,
// input, IMGUI and asset bundles, with only the members the mod calls. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: the scene, one frame at a time, the key pressed and the
    /// button clicked in that frame, and what the frame drew.
    /// </summary>
    public static class EngineLoop
    {
        public static readonly List<GameObject> Scene = new List<GameObject>();
        public static readonly List<string> Drawn = new List<string>();
        public static KeyCode Key;
        public static string Click;
        public static int FrameCount;
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

        /// <summary>
        /// Loading a scene destroys every object but those kept by DontDestroyOnLoad.
        /// </summary>
        public static void LoadScene()
        {
            foreach (var gameObject in Scene.Where(g => !g.keptOnLoad && g.transform.parent == null).ToList())
                Object.Destroy(gameObject);
        }

        public static void Frame(KeyCode key = KeyCode.None, string click = null)
        {
            Key = key;
            Click = click;
            Drawn.Clear();
            var behaviours = Scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Call(behaviours, "Update");
            // Coroutines started in this frame ran to their first yield already.
            foreach (var coroutine in Coroutines.Where(c => c.frame < FrameCount).ToList())
                coroutine.Step();
            // OnGUI runs once a frame here, whereas Unity calls it once for each GUI event, so at
            // least for Layout and Repaint every frame.
            Call(behaviours, "OnGUI");
            Key = KeyCode.None;
            Click = null;
            FrameCount++;
        }

        private static void Call(List<MonoBehaviour> behaviours, string method)
        {
            foreach (var behaviour in behaviours.Where(b => !b.gameObject.destroyed))
                Call(behaviour, method);
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            var info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Debug
    {
        public static void LogException(Exception exception) => Console.WriteLine($"{exception.GetType().Name}: {exception.Message}");
    }

    public class Object
    {
        public string name;
        internal bool destroyed;
        internal bool keptOnLoad;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = original.Copy();
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            return copy;
        }

        /// <summary>
        /// Destruction is immediate here: the object leaves its parent, the scene and its
        /// coroutines at once, whereas Unity destroys it after the current Update loop and it still
        /// counts as a child until then.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.SetParent(null);
            foreach (var transform in obj.GetComponentsInChildren<Transform>())
            {
                transform.gameObject.destroyed = true;
                EngineLoop.Scene.Remove(transform.gameObject);
                EngineLoop.Coroutines.RemoveAll(c => c.owner.gameObject == transform.gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object target) => target.keptOnLoad = true;
    }

    public class GameObject : Object
    {
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.Scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => Add(new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();

        private T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A deep copy: each component's fields are copied, and each child is copied under the copy.
        /// </summary>
        internal GameObject Copy()
        {
            var copy = new GameObject(name) { layer = layer };
            foreach (var component in components.Where(c => !(c is Transform)))
                copy.Add(component.Clone());
            foreach (var child in transform.children)
                child.gameObject.Copy().transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() =>
            gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field here: assigning it leaves both parents' children lists unchanged, unlike
        /// Unity's parent property, which reparents; only SetParent updates both sides.
        /// </summary>
        public Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// The routine runs at once to its first yield, then on in later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, frame = EngineLoop.FrameCount };
            coroutine.stack.Push(routine);
            EngineLoop.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    /// <summary>
    /// A yielded IEnumerator, such as WaitWhile, runs inside its coroutine until it ends; any other
    /// yielded value waits one frame.
    /// </summary>
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal int frame;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        internal void Step()
        {
            try
            {
                while (stack.Count > 0)
                {
                    if (!stack.Peek().MoveNext())
                        stack.Pop();
                    else if (stack.Peek().Current is IEnumerator inner)
                        stack.Push(inner);
                    else
                        return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                stack.Clear();
            }
            EngineLoop.Coroutines.Remove(this);
        }
    }

    public class WaitWhile : IEnumerator
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;

        public object Current => null;

        public bool MoveNext() => predicate();

        public void Reset() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public class AsyncOperation
    {
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle;
    }

    /// <summary>
    /// The stand-in's own bundle form, not the engine's: UTF-8 text, one asset a line, its type's
    /// full name and then its fields, as in "RenvoVik.Unity.DeckObject; Name=Popsicle; Mesh=Popsicle".
    /// A Mesh or Material field gets a blank one of the given name.
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly List<Object> assets = new List<Object>();

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            var request = new AssetBundleCreateRequest();
            if (binary == null)
                return request;
            request.assetBundle = new AssetBundle();
            foreach (var line in Encoding.UTF8.GetString(binary).Split('\n').Where(l => l.Trim() != ""))
            {
                var parts = line.Split(';').Select(p => p.Trim()).ToArray();
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(parts[0])).First(t => t != null);
                var asset = (Object)Activator.CreateInstance(type);
                foreach (var pair in parts.Skip(1).Select(p => p.Split(new[] { '=' }, 2)))
                {
                    var field = type.GetField(pair[0].Trim());
                    var value = pair[1].Trim();
                    field.SetValue(asset, field.FieldType == typeof(string) ? value
                        : field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value)
                        : Blank(field.FieldType, value));
                }
                request.assetBundle.assets.Add(asset);
            }
            return request;
        }

        private static Object Blank(Type type, string name)
        {
            var blank = (Object)Activator.CreateInstance(type);
            blank.name = name;
            return blank;
        }

        public T[] LoadAllAssets<T>() where T : Object => assets.OfType<T>().ToArray();

        /// <summary>
        /// The argument is ignored and only this bundle's list is cleared, so loaded assets stay
        /// even for true, which in Unity also destroys them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => assets.Clear();
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString() => $"({x}, {y}, {width}, {height})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1f;
        }

        public static Color black => new Color(0f, 0f, 0f);
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here; Unity reports the display's actual resolution.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
    }

    public enum KeyCode
    {
        None, Escape, Return, Space,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == EngineLoop.Key;
    }

    public enum CursorLockMode
    {
        None, Locked, Confined
    }

    public static class Cursor
    {
        /// <summary>
        /// Starts hidden and Locked here, whereas Unity starts with the cursor visible and
        /// CursorLockMode.None.
        /// </summary>
        public static bool visible;
        public static CursorLockMode lockState = CursorLockMode.Locked;
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color backgroundColor;

        /// <summary>
        /// Empty here, so windows never move; Unity lets the user drag the window by this area.
        /// </summary>
        public static void DragWindow(Rect position) { }
    }

    public class GUILayoutOption
    {
    }

    /// <summary>
    /// Each control is written to EngineLoop.Drawn; a button is clicked when its label, without its
    /// bold tags, is EngineLoop.Click.
    /// </summary>
    public static class GUILayout
    {
        /// <summary>
        /// Calls the window function at once and returns the given rect unchanged; Unity may return
        /// it resized to its contents or moved.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            EngineLoop.Drawn.Add($"window {id} \"{text}\" {screenRect}");
            func(id);
            return screenRect;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            EngineLoop.Drawn.Add($"  [{text}]");
            return text.Replace("<b>", "").Replace("</b>", "") == EngineLoop.Click;
        }

        public static void Label(string text, params GUILayoutOption[] options) => EngineLoop.Drawn.Add("  " + text);

        public static GUILayoutOption Width(float width) => new GUILayoutOption();

        public static GUILayoutOption Height(float height) => new GUILayoutOption();

        public static void BeginHorizontal(params GUILayoutOption[] options) { }

        public static void EndHorizontal() { }
    }
}
