// Stand-in for the Unity engine's GameObject (Unity cannot run here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isTemplate;
        internal bool active = true;
        private readonly Transform ownTransform = new Transform();

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            isTemplate = template;
            Attach(ownTransform);
            if (!template)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = ownTransform; (object)t != null; t = t.parentTransform)
                {
                    if (!t.owner.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Active in the scene: not a prefab template, not destroyed, active with all parents.
        internal bool IsLive
        {
            get { return !destroyed && !isTemplate && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object this returns quietly here, whereas Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (destroyed || active == value)
            {
                return;
            }
            bool was = IsLive;
            active = value;
            LiveChanged(was);
        }

        internal void LiveChanged(bool was)
        {
            bool now = IsLive;
            if (!was && now)
            {
                AwakeTree();
            }
            else if (was && !now)
            {
                StopCoroutinesTree();
            }
        }

        // Runs Awake on every not-yet-awoken behaviour of this live object and its live children.
        internal void AwakeTree()
        {
            if (!IsLive)
            {
                return;
            }
            foreach (var c in components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if ((object)mb != null && !mb.destroyed)
                {
                    mb.RunAwake();
                }
            }
            foreach (var child in ownTransform.children.ToArray())
            {
                child.owner.AwakeTree();
            }
        }

        private void StopCoroutinesTree()
        {
            foreach (var c in components)
            {
                var mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    mb.StopAllCoroutines();
                }
            }
            foreach (var child in ownTransform.children)
            {
                child.owner.StopCoroutinesTree();
            }
        }

        internal void DestroyTree()
        {
            if ((object)ownTransform.parentTransform != null)
            {
                ownTransform.parentTransform.children.Remove(ownTransform);
                ownTransform.parentTransform = null;
            }
            DestroyWithChildren();
        }

        private void DestroyWithChildren()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (var c in components.ToArray())
            {
                c.MarkDestroyed();
            }
            foreach (var child in ownTransform.children.ToArray())
            {
                child.owner.DestroyWithChildren();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            var mb = component as MonoBehaviour;
            if ((object)mb != null && IsLive)
            {
                mb.RunAwake();
            }
            return component;
        }

        // Puts a new component on this object (no Awake); scene behaviours join the frame loop.
        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            var mb = component as MonoBehaviour;
            if ((object)mb != null && !isTemplate)
            {
                Engine.behaviours.Add(mb);
            }
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        // Active objects only, as Unity does by default.
        private void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (var c in components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            foreach (var child in ownTransform.children)
            {
                child.owner.Collect(found);
            }
        }
    }
}
