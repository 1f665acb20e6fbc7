// Stand-in for the Unity engine's player loop: frames, messages and coroutines (Unity cannot run here).
using System;
using System.Collections;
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
            // Unlike Unity, no FixedUpdate or LateUpdate is sent in a frame, and nothing renders
            // between frames.
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;

            var snapshot = behaviours.ToArray();
            foreach (var b in snapshot)
            {
                if (!b.started && IsRunning(b))
                {
                    b.started = true;
                    Messages.Send(b, "Start");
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
                if (!c.done && c.waitFrame < frameCount && Ready(c))
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        public static void Run(float seconds)
        {
            const float frame = 1f / 30f;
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
            // Unity follows OnApplicationQuit with OnDisable and OnDestroy as it unloads the
            // scene; this stub sends only OnApplicationQuit and destroys nothing.
            SendToAwoken("OnApplicationQuit");
        }

        public static void Pause(bool paused)
        {
            SendToAwoken("OnApplicationPause", paused);
        }

        // Destroys every scene object and forgets loaded resources, saved-prefs cache and device calls.
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                if ((object)go.transform.parentTransform == null)
                {
                    Object.Destroy(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
            AndroidJavaObject.Calls.Clear();
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            time = 0;
            frameCount = 0;
        }

        private static void SendToAwoken(string message, params object[] args)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken)
                {
                    Messages.Send(b, message, args);
                }
            }
        }

        private static bool IsRunning(MonoBehaviour b)
        {
            return b.awoken && b.enabled && b.owner.IsLive;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static bool Ready(Coroutine c)
        {
            var custom = c.wait as CustomYieldInstruction;
            var nested = c.wait as Coroutine;
            return time + 1e-5 >= c.resumeAt && (custom == null || !custom.keepWaiting) && (nested == null || nested.done);
        }

        // Runs the coroutine until its next wait (or its end).
        private static void Advance(Coroutine c)
        {
            bool moved;
            try
            {
                moved = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                moved = false;
            }
            if (!moved)
            {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            // A yielded IEnumerator runs as a coroutine of its own that this one waits for.
            var nested = c.wait as IEnumerator;
            if (nested != null)
            {
                c.wait = StartCoroutine(c.owner, nested);
            }
            c.waitFrame = frameCount;
            var seconds = c.wait as WaitForSeconds;
            c.resumeAt = seconds != null ? time + seconds.seconds : 0;
        }
    }

    // Finds and calls Unity messages (Awake, Start, Update, ...) by reflection, as Unity does.
    internal static class Messages
    {
        private static readonly Dictionary<string, MethodInfo> found = new Dictionary<string, MethodInfo>();

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            var method = Find(target.GetType(), message, args.Length == 0 ? Type.EmptyTypes : new[] { typeof(bool) });
            if (method == null)
            {
                return;
            }
            try
            {
                // A Start declared as IEnumerator is not run as a coroutine here: the returned
                // enumerator is dropped, while Unity starts it.
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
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

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int waitFrame;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Here it waits like yield null and resumes in the next frame's coroutine pass; Unity resumes
    /// it at the end of the same frame.
    /// </summary>
    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// Unity's CustomYieldInstruction is also an IEnumerator whose MoveNext reports keepWaiting;
    /// here only keepWaiting exists, read by Engine.Ready.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
