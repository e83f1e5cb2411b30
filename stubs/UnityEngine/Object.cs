// Stand-in for the Unity engine: objects, components and cloning, written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public abstract class Object
    {
        public virtual string name { get; set; }

        // A missing object tests false, as in `if (!target)`.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is Component component)
            {
                GameObject clone = GameObject.Clone(component.gameObject);
                return (T)(Object)clone.components[component.gameObject.components.IndexOf(component)];
            }
            return (T)(Object)GameObject.Clone((GameObject)(Object)original);
        }

        /// <summary>
        /// The rotation argument is ignored, and the facing is set to +z. Unity instead applies the
        /// given rotation, though for Quaternion.identity that also faces +z.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Instantiate(original);
            Transform transform = clone is Component c ? c.transform : ((GameObject)(Object)clone).transform;
            transform.position = position;
            transform.forward = new Vector3(0, 0, 1);
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        // A new GameObject is a live object of the scene.
        public GameObject(string name) : this(name, true)
        {
        }

        private GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        // A prefab is kept out of the scene: never updated and not seen by Find.
        public static GameObject CreatePrefab(string name) => new GameObject(name, false);

        public static GameObject Find(string name) =>
            Engine.objects.Find(g => g.activeSelf && g.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component =>
            (T)components.Find(c => c is T);

        /// <summary>
        /// Only the flag changes here. Unity also sends OnDisable or OnEnable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        // Copies the object with all its components; every list field gets a list of its own.
        internal static GameObject Clone(GameObject original)
        {
            GameObject clone = new GameObject(original.name + "(Clone)") { activeSelf = original.activeSelf };
            clone.transform.position = original.transform.position;
            clone.transform.localScale = original.transform.localScale;
            clone.transform.forward = original.transform.forward;
            foreach (Component component in original.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = clone;
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(component);
                    field.SetValue(copy, value is IList ? Activator.CreateInstance(field.FieldType, value) : value);
                }
                clone.components.Add(copy);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private Vector3 facing = new Vector3(0, 0, 1);
        private Vector3 side = new Vector3(1, 0, 0);

        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Setting a zero vector keeps the old facing.
        public Vector3 forward
        {
            get => facing;
            set
            {
                Vector3 direction = value.normalized;
                if (direction == Vector3.zero)
                {
                    return;
                }
                facing = direction;
                Vector3 right = Vector3.Cross(new Vector3(0, 1, 0), facing).normalized;
                side = right == Vector3.zero ? side : right;
            }
        }

        public Vector3 right => side;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Camera : Component
    {
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }
}
