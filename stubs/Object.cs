// Stand-in for the Unity engine (UnityEngine): objects, components, messages and coroutines.
// A plain replacement, not the engine: only what the game scripts call; Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        /// <summary>
        /// Here a component keeps its own name, which is null until set; in Unity, a component's
        /// name is its GameObject's name.
        /// </summary>
        public string name { get; set; }

        internal virtual bool alive => !destroyed;

        // A destroyed object reads as false, as in the engine.
        public static implicit operator bool(Object theObject)
        {
            return !(theObject is null) && theObject.alive;
        }

        /// <summary>
        /// Here a component fails the cast; Unity clones it together with its GameObject.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Host.Clone((GameObject)(Object)original, null);
        }

        /// <summary>
        /// The rotation is ignored here, while Unity applies it.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Host.Clone((GameObject)(Object)original, position);
        }

        public static void Destroy(Object theObject)
        {
            Host.toDestroy.Add(theObject);
        }

        public static void DestroyImmediate(Object theObject)
        {
            Host.Remove(theObject);
        }

        public static void DontDestroyOnLoad(Object theObject)
        {
            ((theObject as Component)?.gameObject ?? (GameObject)theObject).isKept = true;
        }

        /// <summary>
        /// Only components are searched, so asking for GameObject gives an empty array, unlike
        /// Unity.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] theFound = Host.objects.SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
            Array theArray = Array.CreateInstance(type, theFound.Length);
            Array.Copy(theFound, theArray, theFound.Length);
            return (Object[])theArray;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool isKept;
        internal bool isTemplate;

        public GameObject(string theName)
        {
            name = theName;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component theComponent = (Component)Activator.CreateInstance(componentType);
            theComponent.gameObject = this;
            components.Add(theComponent);
            Host.fresh.Add(theComponent);
            return theComponent;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// A tag that no object has gives null here; Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Host.objects.FirstOrDefault(o => o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal override bool alive => !destroyed && gameObject;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public void SendMessage(string methodName, object value = null,
            SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Host.Send(new[] { gameObject }, methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object value = null,
            SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Host.Send(Host.Tree(gameObject), methodName, value, options);
        }
    }

    public class Transform : Component
    {
        private Transform itsParent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Transform parent
        {
            get { return itsParent; }
            set
            {
                Vector3 thePosition = position;
                itsParent?.children.Remove(this);
                itsParent = value;
                itsParent?.children.Add(this);
                position = thePosition;
            }
        }

        public Vector3 position
        {
            // World position here is the sum of the parents' local positions; Unity also applies
            // their rotation and scale.
            get { return itsParent == null ? localPosition : itsParent.position + localPosition; }
            set { localPosition = itsParent == null ? value : value - itsParent.position; }
        }

        public int childCount => children.Count;

        /// <summary>
        /// Only direct children are matched, by exact name; Unity also accepts a slash-separated
        /// path.
        /// </summary>
        public Transform Find(string theName)
        {
            return children.FirstOrDefault(c => c.gameObject.name == theName);
        }

        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + translation;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Host.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int frame;
        internal float wakeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
