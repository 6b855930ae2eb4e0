/* A stand-in for the Unity engine: its objects, components and transforms, enough for the game's scripts to run. */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /* clones the original's whole GameObject: references into its hierarchy point at the clone's counterparts */
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject root = original.gameObject.Clone(null, clones);
            foreach (KeyValuePair<Object, Object> pair in clones)
            {
                // Only public instance fields are copied, shallowly, except that lists are rebuilt
                // and references to cloned objects are redirected; private fields keep their
                // constructor defaults. Unity also copies private fields marked SerializeField and
                // gives each clone its own copy of serializable class values.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    field.SetValue(pair.Value, CloneValue(field.GetValue(pair.Key), clones));
                }
            }
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (Object clone in clones.Values)
            {
                MonoBehaviour behaviour = clone as MonoBehaviour;
                if (behaviour != null && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Awake");
                }
            }
            return (T)clones[original];
        }

        static object CloneValue(object value, Dictionary<Object, Object> clones)
        {
            Object unityObject = value as Object;
            if (unityObject != null && clones.ContainsKey(unityObject))
            {
                return clones[unityObject];
            }
            IList list = value as IList;
            if (list == null)
            {
                return value;
            }
            IList copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list)
            {
                copy.Add(CloneValue(item, clones));
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        private bool active = true;
        public string name;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            this.Attach(new Transform());
            all.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)this.components[0]; }
        }

        public bool activeInHierarchy
        {
            get { return this.active && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes, so turning an object on later calls no Awake for components
            // added while it was inactive, unlike Unity, which runs Awake and OnEnable on
            // activation.
            this.active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in this.components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            this.Attach(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && this.activeInHierarchy)
            {
                behaviour.Call("Awake");
            }
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            this.components.Add(component);
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> clones)
        {
            // The clone keeps the original's name, where Unity appends "(Clone)" to the name of
            // the instantiated object.
            GameObject copy = new GameObject(this.name);
            copy.layer = this.layer;
            copy.active = this.active;
            copy.transform.parent = parent;
            copy.transform.localPosition = this.transform.localPosition;
            copy.transform.localRotation = this.transform.localRotation;
            clones[this] = copy;
            clones[this.transform] = copy.transform;
            foreach (Component component in this.components)
            {
                if (!(component is Transform))
                {
                    Component made = (Component)Activator.CreateInstance(component.GetType());
                    copy.Attach(made);
                    clones[component] = made;
                }
            }
            foreach (Transform child in this.transform.children)
            {
                child.gameObject.Clone(copy.transform, clones);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return this.gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        private static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal bool started;

        /* calls the script's own parameterless method of that name, private ones included */
        internal void Call(string message)
        {
            string key = this.GetType().FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type type = this.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method != null)
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 position
        {
            get { return this.parentTransform == null ? this.localPosition : this.parentTransform.position + this.parentTransform.rotation * this.localPosition; }
            set { this.localPosition = this.parentTransform == null ? value : Quaternion.Inverse(this.parentTransform.rotation) * (value - this.parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return this.parentTransform == null ? this.localRotation : this.parentTransform.rotation * this.localRotation; }
            set { this.localRotation = this.parentTransform == null ? value : Quaternion.Inverse(this.parentTransform.rotation) * value; }
        }

        /* a new parent keeps the child where it stands in the world */
        public Transform parent
        {
            get { return this.parentTransform; }
            set
            {
                Vector3 worldPosition = this.position;
                Quaternion worldRotation = this.rotation;
                if (this.parentTransform != null)
                {
                    this.parentTransform.children.Remove(this);
                }
                this.parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                this.position = worldPosition;
                this.rotation = worldRotation;
            }
        }

        public void Rotate(Vector3 eulerAngles)
        {
            this.localRotation = this.localRotation * Quaternion.Euler(eulerAngles);
        }

        /// <summary>
        /// Only direct children match, by exact name; Unity's Find also takes a path such as "a/b"
        /// through descendants.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform child in this.children)
            {
                if (child.gameObject.name == childName)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
