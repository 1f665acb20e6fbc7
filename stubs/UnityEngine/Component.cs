// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and Transform (Unity cannot run here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return (object)owner != null ? owner.transform : null; }
        }

        internal override string GetName()
        {
            return (object)owner != null ? owner.name : objectName;
        }

        internal override void SetName(string value)
        {
            if ((object)owner != null)
            {
                owner.name = value;
            }
            else
            {
                objectName = value;
            }
        }

        public T GetComponent<T>()
        {
            return (object)owner != null ? owner.GetComponent<T>() : default(T);
        }

        public Component GetComponent(Type type)
        {
            return (object)owner != null ? owner.GetComponent(type) : null;
        }

        public T GetComponentInChildren<T>()
        {
            return (object)owner != null ? owner.GetComponentInChildren<T>() : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return (object)owner != null ? owner.GetComponentsInChildren<T>() : new T[0];
        }

        internal void DestroyComponent()
        {
            if (this is Transform)
            {
                Debug.LogError("Destroy: a Transform cannot be destroyed; destroy its GameObject (" + name + ")");
                return;
            }
            if ((object)owner != null)
            {
                owner.components.Remove(this);
            }
            MarkDestroyed();
        }

        internal virtual void MarkDestroyed()
        {
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal void RunAwake()
        {
            if (awoken)
            {
                return;
            }
            awoken = true;
            Messages.Send(this, "Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines)
            {
                if (c.owner == this)
                {
                    c.done = true;
                }
            }
        }

        internal override void MarkDestroyed()
        {
            destroyed = true;
            Engine.behaviours.Remove(this);
            StopAllCoroutines();
            if (awoken)
            {
                Messages.Send(this, "OnDestroy");
            }
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 storedPosition;
        private Vector3 storedScale = Vector3.one;
        private Vector3 storedEuler;

        internal Transform()
        {
        }

        // Positions are kept as given (no hierarchy math): position and localPosition are the same value.
        public Vector3 position
        {
            get { return storedPosition; }
            set { storedPosition = value; }
        }

        public Vector3 localPosition
        {
            get { return storedPosition; }
            set { storedPosition = value; }
        }

        public Vector3 localScale
        {
            get { return storedScale; }
            set { storedScale = value; }
        }

        public Vector3 eulerAngles
        {
            get { return storedEuler; }
            set { storedEuler = value; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            for (var t = newParent; (object)t != null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: " + name + " cannot become a child of itself or of its children");
                    return;
                }
            }
            bool was = owner.IsLive;
            if ((object)parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if ((object)newParent != null)
            {
                newParent.children.Add(this);
            }
            owner.LiveChanged(was);
        }
    }
}
