// Stand-in for UnityEngine.Object (Unity engine): names, fake null after Destroy, deferred Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        private string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        // Takes effect at the end of the current frame (UnityHost.Frame), as in Unity.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !UnityHost.pendingDestroy.Contains(obj))
            {
                UnityHost.pendingDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Does nothing here; Unity moves the object to a scene that survives the loading of other
        /// scenes.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        // Copies the whole hierarchy; references into the copied hierarchy point at the copies.
        public static Object Instantiate(Object original, Transform parent)
        {
            // Unity also copies other objects, such as materials or scriptable objects; here
            // anything that is not a GameObject or component throws.
            GameObject src = (original is Component c ? c.gameObject : original as GameObject)
                ?? throw new ArgumentException("Instantiate copies GameObjects and components only");
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(src, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            clone.name = src.name + "(Clone)";
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            else if (src.transform.parent != null)
            {
                clone.transform.localPosition = src.transform.position;
                clone.transform.localRotation = src.transform.rotation;
                clone.transform.localScale = src.transform.lossyScale;
            }
            UnityHost.SetAsset(clone, false);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { asset = true, layer = src.layer };
            go.activeSelf = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (!(c is Transform))
                {
                    map[c] = go.AddComponent(c.GetType());
                }
            }
            foreach (Transform child in src.transform)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
                ((GameObject)map[child.gameObject]).asset = false;
            }
            return go;
        }

        // Copied fields: values, strings, Unity objects, arrays and lists (new ones). Delegates, dictionaries and
        // other objects keep what the new instance's initialisers gave them, as Unity does not save them.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabledField = b.enabledField;
            }
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    object v = f.GetValue(from);
                    // Private fields are copied whether or not they carry SerializeField; Unity
                    // copies a private field only when it has that attribute.
                    if (v == null || v is string || f.FieldType.IsValueType || v is Object || v is IList)
                    {
                        f.SetValue(to, Remap(v, map));
                    }
                }
            }
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object c) ? c : o;
            }
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return v;
        }
    }
}
