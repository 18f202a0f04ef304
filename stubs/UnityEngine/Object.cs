// Stand-in for the Unity engine's Object, GameObject and components: the scene graph and its
// messages, kept in memory. Not Unity: no renderer, no editor, no serialization to disk.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;
        internal bool _destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        internal virtual bool Alive { get { return !_destroyed; } }

        private static bool IsNull(Object o)
        {
            return (object)o == null || !o.Alive;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : (object)a == (object)b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Component comp = original as Component;
            GameObject source = comp != null ? comp.gameObject : original as GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = source.CloneHierarchy(null, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map, true);
                    if (pair.Key is Behaviour)
                    {
                        ((Behaviour)pair.Value)._enabled = ((Behaviour)pair.Key)._enabled;
                    }
                }
            }
            if (clone.activeSelf)
            {
                clone.Activate();
            }
            return (T)map[original];
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, bool component)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || (stub && component)))
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null || value is string)
            {
                return value;
            }
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (value is Array)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    dst.SetValue(CopyValue(src.GetValue(i), map), i);
                }
                return dst;
            }
            if (value is IList && t.IsGenericType)
            {
                IList dst = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)value)
                {
                    dst.Add(CopyValue(o, map));
                }
                return dst;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                object dst = Activator.CreateInstance(t, true);
                CopyFields(value, dst, map, false);
                return dst;
            }
            return value;
        }

        public static void Destroy(Object obj)
        {
            // Removal happens at once, so the object already compares equal to null right after
            // this call; Unity's Destroy waits until after the current Update loop, though still
            // before rendering.
            DestroyImmediate(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                go.DestroyHierarchy();
            }
            else if (comp != null)
            {
                comp.gameObject.RemoveComponent(comp);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        /// <summary>
        /// Only components are gathered, so FindObjectsOfType&lt;GameObject&gt;() gives an empty
        /// array here, while Unity returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.All)
            {
                if (go.activeInHierarchy)
                {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gives the bare name, whereas Unity's ToString appends the type in brackets, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public static class Resources
    {
        // Every live object of the type, active or not (prefabs included).
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.All)
            {
                if (go is T)
                {
                    found.Add((T)(Object)go);
                }
                found.AddRange(go.GetComponents<T>());
            }
            return found.ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
