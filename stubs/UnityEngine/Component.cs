// Stand-in for Unity's Component, Behaviour, MonoBehaviour and Transform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

        internal override bool Alive { get { return !_destroyed && _gameObject; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { _gameObject.SendMessage(methodName, value); }

        internal virtual void Wake()
        {
            _awoken = true;
        }

        internal virtual void Sleep(bool destroy)
        {
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (_awoken && _gameObject.activeInHierarchy)
                {
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal override void Wake()
        {
            if (!_awoken)
            {
                _awoken = true;
                Engine.Call(this, "Awake");
            }
            if (_enabled && _gameObject.activeInHierarchy)
            {
                Engine.Call(this, "OnEnable");
            }
        }

        internal override void Sleep(bool destroy)
        {
            if (_enabled && _gameObject.activeInHierarchy)
            {
                Engine.Call(this, "OnDisable");
            }
            if (destroy && _awoken)
            {
                Engine.Call(this, "OnDestroy");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            co.Step();
            return co;
        }
    }

    public sealed class Transform : Component
    {
        private Transform _parent;
        private List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }

        internal void SetLocal(Transform parent, Transform source)
        {
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }
            localPosition = source.localPosition;
            localRotation = source.localRotation;
            localScale = source.localScale;
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                // World position and rotation are kept as in Unity, but localScale is left
                // unchanged, where Unity adjusts it to keep the world scale.
                Vector3 pos = position;
                Quaternion rot = rotation;
                if ((object)_parent != null)
                {
                    _parent._children.Remove(this);
                }
                _parent = value;
                if ((object)value != null)
                {
                    value._children.Add(this);
                }
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 position
        {
            // Parent scale is left out: with a parent at scale 2, localPosition (1, 0, 0) lies 1
            // unit from the parent here but 2 units in Unity. The setter below drops it the same
            // way.
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        }
    }
}
