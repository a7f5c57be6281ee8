// Stand-in for the Unity engine: objects, GameObjects, components and transforms of the one scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661 // == treats a destroyed object as null, as Unity's does; Equals stays by reference
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // copies a GameObject with its components' public fields, switched on as a copy of a prefab asset is; references into the original point into the copy
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied, and without its child objects; Unity's Instantiate
            // also takes a single component and copies the whole hierarchy.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            var map = new Dictionary<Object, Object> { { source, copy }, { source.transform, copy.transform } };
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Component c in source.components.Skip(1))
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = f.GetValue(c);
                    f.SetValue(map[c], value is Object o && map.ContainsKey(o) ? map[o] : value);
                }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.doomed.Add((obj, Engine.time + t)); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        // switched back on: OnEnable on its started, enabled MonoBehaviours (the others get it before their Start)
        public void SetActive(bool value)
        {
            // Switching off sends no OnDisable and leaves child objects running, unlike Unity,
            // where it switches off the whole hierarchy.
            bool waking = value && !active;
            active = value;
            if (waking)
                foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().Where(m => m.started && m.enabled).ToList())
                    Engine.Call(m, "OnEnable");
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null)
                    AddComponent(required.type);
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            // as Unity's serializer does: public arrays and strings are never null
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.GetValue(c) == null && f.FieldType == typeof(string))
                    f.SetValue(c, "");
                else if (f.GetValue(c) == null && f.FieldType.IsArray)
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            components.Add(c);
            return c;
        }

        Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public T GetComponentInParent<T>() where T : Component
        {
            return GetComponent<T>() ?? (transform.parent == null ? null : transform.parent.gameObject.GetComponentInParent<T>());
        }

        /// <summary>
        /// Matches the whole name only; Unity's Find also reads a '/' in the name as a path through
        /// parents.
        /// </summary>
        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.active && g.name == name); }

        /// <summary>
        /// A tag no object carries just gives an empty array, where Unity throws for a tag that is
        /// not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.active && g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.time + time, repeat = repeatRate });
        }
        public void CancelInvoke() { Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this)); }
        public void CancelInvoke(string methodName) { Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.method == methodName); }
    }

    // a child's world pose comes from its parent's and its own local one (no scale)
    public class Transform : Component
    {
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform = value;
                position = p;
                rotation = r;
            }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    }
}
