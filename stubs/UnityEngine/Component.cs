// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and Transform (Unity cannot run here).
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
            get { return owner.transform; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        internal virtual void MarkDestroyed()
        {
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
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

        /// <summary>
        /// Unity also sends OnDisable to an enabled behaviour before OnDestroy; this stub sends
        /// only OnDestroy.
        /// </summary>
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

        // Kept as given (no hierarchy math).
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// worldPositionStays is ignored in this stub; Unity adjusts the local transform when it is
        /// true.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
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
