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
        private readonly Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            isTemplate = template;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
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
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add " + type + " to " + name);
                return null;
            }
            var component = (Component)Activator.CreateInstance(type, true);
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
            foreach (var c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = new List<T>();
            Collect(all, includeInactive, true);
            return all.Count > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var all = new List<T>();
            Collect(all, includeInactive, false);
            return all.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (var c in components)
            {
                if (c is T && !c.destroyed)
                {
                    found.Add((T)(object)c);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (var child in ownTransform.children)
            {
                child.owner.Collect(found, includeInactive, firstOnly);
                if (firstOnly && found.Count > 0)
                {
                    return;
                }
            }
        }
    }
}
