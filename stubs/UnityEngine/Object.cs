// Stand-in for the Unity engine's object tree (UnityEngine): Object, GameObject, Component,
// Transform and MonoBehaviour, with only the members that the scripts, the GUI pack's stand-in and
// the host call, each doing in plain form what Unity does.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, an object that has been destroyed compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Gone(a) && Gone(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original);
        public static Object Instantiate(Object original) => Loop.Clone((GameObject)original);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj != null) Loop.destroys.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Loop.roots.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Loop.Activated(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Loop.Activated(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // The object itself and its active descendants, as Unity's default does.
        public T[] GetComponentsInChildren<T>() => Loop.Active(this).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static GameObject Find(string name) => Loop.Active().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Loop.Active().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        // Calls the method of that name, public or private, on every component of the object.
        public void SendMessage(string methodName, object value) => Loop.Send(gameObject, methodName, value);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localPosition;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // A direct child, active or not.
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Loop.roots.Remove(gameObject);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else Loop.roots.Add(gameObject);
            if (!was && gameObject.activeInHierarchy) Loop.Activated(gameObject);
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs to the first yield now; after a yield it goes on at the next frame.
        public void StartCoroutine(IEnumerator routine) => Loop.Step(routine);

        // Calls the parameterless method of that name after that many seconds of game time.
        public void Invoke(string methodName, float time) => Loop.Schedule(time, this, () => Loop.Call(this, methodName, true));
    }
}
