// Stands in for Unity's objects: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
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
        internal float dieAt = float.MaxValue;

        public virtual string name { get; set; }

        internal virtual bool alive => !destroyed;

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && o.alive;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return o is Object other && this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Only GameObjects can be destroyed here, because the cast throws for a component, which
        /// Unity's Destroy accepts and removes.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            obj.dieAt = Math.Min(obj.dieAt, Time.time + t);
            Engine.doomed.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).persistent = true;
        }

        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = original.Clone(null);
            clone.name = original.name + "(Clone)";
            return clone;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.roots.Add(transform);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes, whereas Unity would also run OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            // Transform is not kept in components, so GetComponent<Transform>() gives null here,
            // unlike Unity.
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        /// <summary>
        /// If no component has the method, nothing happens, where Unity by default logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/', 2);
            foreach (Transform t in Engine.Active())
            {
                Transform found = t.name != path[0] ? null : path.Length == 1 ? t : t.Find(path[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name);
            clone.active = active;
            clone.transform.SetParent(parent);
            // Rotation is not copied, and components are copied field by field, so references to
            // objects inside the original keep pointing there; Unity's Instantiate keeps rotation
            // and redirects such references to the copy.
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                Component copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(clone.transform);
            }
            foreach (MonoBehaviour behaviour in clone.components.OfType<MonoBehaviour>())
            {
                behaviour.Call("Awake");
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        internal override bool alive => gameObject.alive;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool started;

        internal object Call(string methodName, params object[] args)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo method))
            {
                method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(GetType(), methodName)] = method;
            }
            return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        public void StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = (IEnumerator)Call(methodName, value);
            if (routine.MoveNext())
            {
                Engine.routines.Add((this, routine));
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>
        /// The local position is kept, so the world position can jump, whereas Unity's SetParent
        /// and parent setter keep the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            (parentTransform == null ? Engine.roots : parentTransform.children).Remove(this);
            parentTransform = newParent;
            (newParent == null ? Engine.roots : newParent.children).Add(this);
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        /// <summary>
        /// Parent rotation is ignored, because the world position uses only the parent's position
        /// and scale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                Vector3 scale = parent == null ? Vector3.one : parent.lossyScale;
                Vector3 offset = parent == null ? value : value - parent.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(child => child.name == part);
            }
            return found;
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }
    }
}
