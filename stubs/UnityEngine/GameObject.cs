// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, messages, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;   // the root of a prefab asset: not in the scene, no lifecycle
        private readonly Transform _transform;

        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            _transform = new Transform { gameObject = this };
            components.Add(_transform);
            UnityHost.objects.Add(this);
        }

        public Transform transform { get { return _transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool InScene { get { return !_transform.root.gameObject.asset; } }

        // Active in the scene: Awake, OnEnable, Update and coroutines run only then.
        internal bool IsLive { get { return !destroyed && activeInHierarchy && InScene; } }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool was = IsLive;
            activeSelf = value;
            UnityHost.LiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                UnityHost.behaviours.Add(mb);
                if (IsLive)
                {
                    UnityHost.Wake(mb);
                }
            }
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (includeInactive || go.activeInHierarchy)
            {
                list.AddRange(go.components.OfType<T>());
                foreach (Transform child in go.transform)
                {
                    Collect(child.gameObject, includeInactive, list);
                }
            }
        }

        // Calls the named method on every MonoBehaviour of this object (any visibility, base classes too).
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!UnityHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        // Active scene objects only; "A/B" finds B under an active object named A.
        public static GameObject Find(string name)
        {
            // The leading slash is dropped, so "/A" also finds a nested A, whereas Unity then
            // looks among root objects only.
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in UnityHost.objects.ToArray())
            {
                if (go.name != parts[0] || !go.IsLive)
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
