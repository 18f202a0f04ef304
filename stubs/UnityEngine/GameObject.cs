// Stand-in for Unity's GameObject: components, hierarchy activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static List<GameObject> All = new List<GameObject>();

        private List<Component> _components = new List<Component>();
        private bool _activeSelf = true;
        private Transform _transform;

        /// <summary>
        /// Any string can be assigned here, whereas Unity throws when a tag not defined in the
        /// project is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            All.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && !_destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        private void Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy)
            {
                c.Wake();
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (activeInHierarchy)
            {
                c.Sleep(true);
            }
            c._destroyed = true;
            _components.Remove(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in _components)
            {
                if (c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in _components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(GetComponents<T>());
            for (int i = 0; i < _transform.childCount; i++)
            {
                _transform.GetChild(i).gameObject.Collect(found, includeInactive);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            if (was)
            {
                Deactivate(false);
            }
            _activeSelf = value;
            if (!was && activeInHierarchy)
            {
                Activate();
            }
        }

        internal void Activate()
        {
            foreach (Component c in _components.ToArray())
            {
                c.Wake();
            }
            for (int i = 0; i < _transform.childCount; i++)
            {
                GameObject child = _transform.GetChild(i).gameObject;
                if (child._activeSelf)
                {
                    child.Activate();
                }
            }
        }

        private void Deactivate(bool destroy)
        {
            foreach (Component c in _components.ToArray())
            {
                c.Sleep(destroy);
            }
            for (int i = 0; i < _transform.childCount; i++)
            {
                GameObject child = _transform.GetChild(i).gameObject;
                if (child._activeSelf || destroy)
                {
                    child.Deactivate(destroy);
                }
            }
        }

        internal void DestroyHierarchy()
        {
            Deactivate(true);
            _transform.parent = null;
            MarkDestroyed();
        }

        private void MarkDestroyed()
        {
            _destroyed = true;
            All.Remove(this);
            for (int i = 0; i < _transform.childCount; i++)
            {
                _transform.GetChild(i).gameObject.MarkDestroyed();
            }
        }

        internal GameObject CloneHierarchy(Transform parent, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(name);
            clone.tag = tag;
            clone._activeSelf = _activeSelf;
            map[this] = clone;
            map[_transform] = clone._transform;
            clone._transform.SetLocal(parent, _transform);
            foreach (Component c in _components)
            {
                if (!(c is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    clone.Attach(copy);
                    map[c] = copy;
                }
            }
            for (int i = 0; i < _transform.childCount; i++)
            {
                _transform.GetChild(i).gameObject.CloneHierarchy(clone._transform, map);
            }
            return clone;
        }

        /// <summary>
        /// A message that no MonoBehaviour handles does nothing here, whereas Unity's default
        /// option, SendMessageOptions.RequireReceiver, logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in _components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
                    if (m != null)
                    {
                        m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
                    }
                }
            }
        }

        /// <summary>
        /// Only whole names are compared, so a name containing '/' matches only an object literally
        /// called that; Unity reads such a name as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in All)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal Component[] Components { get { return _components.ToArray(); } }
    }
}
