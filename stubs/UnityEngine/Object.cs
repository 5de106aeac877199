// Stand-in for the Unity engine: objects, components and transforms, with no drawing or physics.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal virtual bool alive => true;

        public static implicit operator bool(Object obj) => obj != null && obj.alive;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Copy(original, position, rotation);

        public static void Destroy(Object obj)
        {
            // Only a GameObject is removed, and at once; destroying a component does nothing here,
            // while Unity removes the component and delays all destruction to the end of the
            // frame.
            if (obj is GameObject gameObject)
                Engine.Remove(gameObject);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal override bool alive => !destroyed;

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return null;
        }

        public void SendMessage(string methodName, object value)
        {
            // A message that no component handles is dropped silently, unlike Unity's default,
            // which logs an error for a missing receiver.
            foreach (Component component in components.ToArray())
                Engine.Call(component, methodName, value);
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();

        internal override bool alive => gameObject != null && !gameObject.destroyed;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => System.Console.WriteLine(message);
    }

    /// <summary>World-space transform with no scale; children keep their own place when the parent moves.</summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                Engine.Wake(gameObject);
            }
        }

        public Vector3 localPosition
        {
            get => parent == null ? position : parent.InverseTransformPoint(position);
            set => position = parent == null ? value : parent.position + parent.rotation * value;
        }

        public Quaternion localRotation
        {
            get => parent == null ? rotation : Quaternion.Inverse(parent.rotation) * rotation;
            set => rotation = parent == null ? value : parent.rotation * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);

        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);

        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public static class Resources
    {
        /// <summary>The live object named path, e.g. "Cars/car1Prefab"; a host keeps such prefabs under an inactive parent.</summary>
        public static Object Load(string path, System.Type type) => Engine.objects.Find(o => o.name == path);
    }
}
