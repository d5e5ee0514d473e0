// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null and reads as false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies a game object, or the object of a component, with its children and components. A copied
        /// field that referred inside the original refers to the copy; Awake runs on the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CopyTree(null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in map.Values.OfType<Component>())
            {
                Repoint(component, map);
            }
            foreach (var script in copy.Scripts())
            {
                if (script.gameObject.activeInHierarchy)
                {
                    Engine.Enable(script);
                }
            }
            return (T)map[original];
        }

        static void Repoint(Component component, Dictionary<Object, Object> map)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                // Only fields holding an object, or an array of them, are pointed at the copies; a
                // List of references keeps pointing at the originals, unlike Unity, which remaps
                // references in serialized lists too.
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Object target && map.TryGetValue(target, out var copied))
                    {
                        field.SetValue(component, copied);
                    }
                    else if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object element && map.TryGetValue(element, out var copiedElement))
                            {
                                copy.SetValue(copiedElement, i);
                            }
                        }
                        field.SetValue(component, copy);
                    }
                }
            }
        }

        /// <summary>At the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                Engine.destroys.Add((obj, Engine.time + t));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).keep = true;
        }

        /// <summary>The active scene objects of type T (GameObject or a component), in the order they were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        internal bool keep;
        bool self = true;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => self;

        public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public bool active
        {
            get => activeInHierarchy;
            set => SetActive(value);
        }

        internal bool IsPrefab => prefab || !(transform.parent is null) && transform.parent.gameObject.IsPrefab;

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        /// <summary>The scripts on this object and its children.</summary>
        internal List<MonoBehaviour> Scripts() => Tree().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        public void SetActive(bool value)
        {
            if (self == value)
            {
                return;
            }
            var scripts = Scripts();
            var wasActive = scripts.Where(s => s.gameObject.activeInHierarchy).ToList();
            self = value;
            foreach (var script in scripts)
            {
                if (script.gameObject.activeInHierarchy && !wasActive.Contains(script))
                {
                    Engine.Enable(script);
                }
                else if (!script.gameObject.activeInHierarchy && wasActive.Contains(script) && script.enabled)
                {
                    Engine.Message(script, "OnDisable");
                }
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { go = this };
            components.Add(component);
            if (component is MonoBehaviour script && activeInHierarchy)
            {
                Engine.Enable(script);
            }
            return component;
        }

        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { layer = layer, tag = tag, self = self };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.Attach(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var component in components.Where(c => !(c is Transform)))
            {
                var clone = component.Clone();
                clone.go = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in transform.children)
            {
                child.gameObject.CopyTree(copy.transform, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public override string name
        {
            get => go.name;
            set => go.name = value;
        }

        public T GetComponent<T>() => go.GetComponent<T>();

        /// <summary>
        /// MemberwiseClone copies every field, private and unserialized ones too, and shares any
        /// list or other referenced object with the original, unlike Unity, which copies only
        /// serialized fields and gives the copy its own lists.
        /// </summary>
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: setting it sends no OnEnable or OnDisable, unlike Unity, where
        /// switching enabled on an active object calls them.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method of that name after the given seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        }

        /// <summary>Runs to the first yield now, then resumes one frame after each yield.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        Quaternion rotationInParent = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation
        {
            get => rotationInParent;
            // default(Quaternion) holds no rotation, and is taken as none.
            set => rotationInParent = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 keptPosition = position;
            Quaternion keptRotation = rotation;
            Attach(newParent);
            position = keptPosition;
            rotation = keptRotation;
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;

        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }
}
