// Stand-in for the Unity engine's player loop: frames, messages and coroutines (Unity cannot run here).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The host's entry point (not a Unity name): it advances frames the way the Unity player does.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        internal static double time;

        // One frame: Start for behaviours not started yet, Update, then the coroutines that may go on.
        public static void Step(float seconds)
        {
            frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Time.time = (float)time;

            var snapshot = behaviours.ToArray();
            foreach (var b in snapshot)
            {
                if (!b.started && IsRunning(b))
                {
                    b.started = true;
                    var routine = Messages.Send(b, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            foreach (var b in snapshot)
            {
                if (b.started && IsRunning(b))
                {
                    Messages.Send(b, "Update");
                }
            }

            foreach (var c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (!OwnerLive(c.owner))
                {
                    c.done = true;
                    continue;
                }
                if (c.waitFrame < frameCount && Ready(c))
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        public static void Run(float seconds, float frame = 1f / 30f)
        {
            if (frame <= 0)
            {
                frame = 1f / 30f;
            }
            double left = seconds;
            while (left > 1e-6)
            {
                float dt = (float)Math.Min(frame, left);
                Step(dt);
                left -= dt;
            }
        }

        public static void Quit()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken)
                {
                    Messages.Send(b, "OnApplicationQuit");
                }
            }
        }

        public static void Pause(bool paused)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken)
                {
                    Messages.Send(b, "OnApplicationPause", paused);
                }
            }
        }

        // Destroys every scene object and forgets loaded resources, saved-prefs cache and device calls.
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.destroyed && (object)go.transform.parentTransform == null)
                {
                    Object.Destroy(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            foreach (var c in coroutines)
            {
                c.done = true;
            }
            coroutines.Clear();
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
            AndroidJavaObject.Calls.Clear();
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            time = 0;
            frameCount = 0;
        }

        private static bool IsRunning(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && (object)b.owner != null && b.owner.IsLive;
        }

        private static bool OwnerLive(MonoBehaviour owner)
        {
            if (owner.destroyed)
            {
                return false;
            }
            return (object)owner.owner == null || owner.owner.IsLive;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (!OwnerLive(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine();
            c.owner = owner;
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static bool Ready(Coroutine c)
        {
            var seconds = c.wait as WaitForSeconds;
            if (seconds != null)
            {
                return time + 1e-5 >= c.resumeAt;
            }
            var custom = c.wait as CustomYieldInstruction;
            if (custom != null)
            {
                try
                {
                    return !custom.keepWaiting;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return false;
                }
            }
            var inner = c.wait as Coroutine;
            if (inner != null)
            {
                return inner.done;
            }
            return true;
        }

        // Runs the coroutine until its next wait (or its end); nested enumerators run at once.
        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null && !(current is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = current;
                c.waitFrame = frameCount;
                var seconds = current as WaitForSeconds;
                if (seconds != null)
                {
                    c.resumeAt = time + seconds.seconds;
                }
                return;
            }
        }
    }

    // Finds and calls Unity messages (Awake, Start, Update, ...) by reflection, as Unity does.
    internal static class Messages
    {
        private static readonly ConcurrentDictionary<string, MethodInfo> found = new ConcurrentDictionary<string, MethodInfo>();

        internal static object Send(MonoBehaviour target, string message, params object[] args)
        {
            var method = Find(target.GetType(), message, args.Length == 0 ? Type.EmptyTypes : new[] { typeof(bool) });
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        // The most-derived declaration of the message, any access level.
        private static MethodInfo Find(Type type, string message, Type[] parameters)
        {
            string key = type.AssemblyQualifiedName + ":" + message;
            MethodInfo method;
            if (found.TryGetValue(key, out method))
            {
                return method;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethod(message, flags, null, parameters, null);
                if (method != null)
                {
                    break;
                }
            }
            found[key] = method;
            return method;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal double resumeAt;
        internal bool done;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }
}
