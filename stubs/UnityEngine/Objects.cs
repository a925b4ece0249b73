// Stands in for the Unity engine: objects, components and their lifetime.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // Destroy marks an object; it is gone, and equal to null, once the frame ends.
        internal bool marked;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            return Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object target)
        {
            return !Gone(target);
        }

        /// <summary>
        /// Here Equals is plain reference equality, so a destroyed object is not Equal to null; in
        /// Unity, Equals follows the same null rule as ==.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        private static bool Gone(Object target)
        {
            return target is null || target.destroyed;
        }

        public static void Destroy(Object target)
        {
            target.marked = true;
            if (target is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children)
                    Destroy(child.gameObject);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Copy(original, null);
        }

        /// <summary>
        /// The copy keeps the original's name here, while Unity appends "(Clone)" to it.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, root =>
            {
                root.position = position;
                root.rotation = rotation;
            });
        }

        // Copies the whole hierarchy; references into it are pointed at the copies, all else stays shared.
        private static T Copy<T>(T original, Action<Transform> place) where T : Object
        {
            // MemberwiseClone copies every field, serialized or not, and any arrays and lists stay
            // shared with the original. Unity copies only serialized fields and gives each copy
            // its own arrays.
            var source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyObject(source, copies);
            foreach (var copy in copies.Values)
            {
                for (var type = copy.GetType(); type != typeof(object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(copy);
                        if (value != null && copies.TryGetValue(value, out var mapped))
                            field.SetValue(copy, mapped);
                    }
                }
            }
            root.transform.parentTransform = null;
            place?.Invoke(root.transform);
            Engine.objects.AddRange(copies.Values.OfType<GameObject>());
            foreach (var behaviour in copies.Values.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, "Awake");
            return (T)copies[original];
        }

        private static GameObject CopyObject(GameObject source, Dictionary<object, object> copies)
        {
            var copy = (GameObject)source.MemberwiseClone();
            copies[source] = copy;
            copy.components = new List<Component>();
            foreach (var component in source.components)
            {
                var clone = (Component)component.MemberwiseClone();
                copies[component] = clone;
                copy.components.Add(clone);
                if (clone is MonoBehaviour behaviour)
                    behaviour.started = false;
            }
            copy.transform.children = source.transform.children.Select(child => CopyObject(child.gameObject, copies).transform).ToList();
            return copy;
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here; Unity rejects tags not defined in its tag manager.
        /// </summary>
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (Engine.objects.Contains(this))
                Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(component => component.GetType().Name == type);
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found is not null);
        }

        public static GameObject Find(string name)
        {
            // A name containing '/' is matched whole here, while Unity reads it as a path through
            // the hierarchy.
            return Engine.objects.FirstOrDefault(found => found.name == name && !found.marked);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
