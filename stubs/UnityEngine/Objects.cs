// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): written from the calls in src/, driven by Engine's frame loop; not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal Object CloneFields() => (Object)MemberwiseClone();

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Instantiate(original, position, rotation, null);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = Engine.Copy(original, parent);
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            return copy;
        }
        /// <summary>The copy hangs under parent, keeping the original's local placement.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Copy(original, parent);

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>Components of type T on the scene's active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Active<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Register(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T found) return found;
            return default;
        }
        internal List<T> GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components) if (c is T t) found.Add(t);
            return found;
        }

        /// <summary>The first active object of that name in the scene.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.Objects()) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Calls the named method of this script after time seconds.</summary>
        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time, -1);
        /// <summary>Calls the named method after time seconds, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Schedule(this, methodName, time, repeatRate);
        /// <summary>Whether a call of the named method is still waiting.</summary>
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
    }

    /// <summary>Position is the parent's position plus localPosition; parents neither turn nor scale
    /// their children.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 euler;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Vector3 eulerAngles
        {
            get => euler;
            set => euler = Quaternion.Euler(value).eulerAngles;
        }
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        /// <summary>Turns by eulers in the object's own axes.</summary>
        public void Rotate(Vector3 eulers) => euler = (Quaternion.Euler(euler) * Quaternion.Euler(eulers)).eulerAngles;
    }
}
