// Stands in for the Unity engine, which is not rebuilt: objects, components and their lifetime.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A GameObject leaves the scene with its children; a component leaves its object, and a woken
        // behaviour hears OnDestroy.
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.DestroyTree();
            }
            else if (obj is Component component && !component.destroyed)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                Host.components.Remove(component);
                if (component is MonoBehaviour behaviour && behaviour.awake)
                {
                    Host.Send(behaviour, "OnDestroy");
                }
            }
        }

        // Only GameObjects are cloned: the copy, its components and children, at the root.
        public static T Instantiate<T>(T original) where T : Object
        {
            List<Component> made = new List<Component>();
            GameObject copy = ((GameObject)(Object)original).Copy(null, made);
            Host.Attach(made);
            return (T)(Object)copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.components.OfType<T>().FirstOrDefault(c => (c as Component).gameObject.activeInHierarchy);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.roots.Add(transform);
        }

        public Transform transform { get; private set; }

        public bool activeSelf => active;

        internal bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy)
            {
                Host.Attach(new List<Component>());
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return transform.GetComponentsInChildren<T>().FirstOrDefault();
        }

        // Creates the component; on an active object Awake and OnEnable run at once.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform replacement)
            {
                // A RectTransform takes the place of the Transform.
                replacement.Take(transform);
                components.Remove(transform);
                transform = replacement;
            }
            components.Add(component);
            Host.Attach(new List<Component> { component });
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.roots.SelectMany(root => root.GetComponentsInChildren<Transform>())
                .Select(t => t.gameObject).FirstOrDefault(o => o.CompareTag(tag));
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component component in components.ToArray())
            {
                Destroy(component);
            }
            transform.Siblings.Remove(transform);
            destroyed = true;
        }

        internal GameObject Copy(Transform parent, List<Component> made)
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = new List<Component>();
            foreach (Component component in components)
            {
                Component part = component.Copy();
                part.gameObject = copy;
                copy.components.Add(part);
                made.Add(part);
                if (part is Transform t)
                {
                    copy.transform = t;
                    t.children = new List<Transform>();
                    t.Place(parent);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform, made);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awake;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag => gameObject.tag;

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // Self, then children depth first, skipping inactive objects.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform node, List<T> found)
        {
            if (!node.gameObject.activeSelf)
            {
                return;
            }
            found.AddRange(node.gameObject.components.OfType<T>());
            foreach (Transform child in node.children)
            {
                Collect(child, found);
            }
        }

        internal Component Copy()
        {
            Component copy = (Component)MemberwiseClone();
            copy.awake = false;
            copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine to its first yield now; the rest follows in later frames.
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Resume(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
