// Stand-in for Unity's player loop and scenes: Engine (host driver), coroutines, Invoke, SceneManager, Application.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal object scene;
        internal int steps;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static bool isQuitRequested { get; internal set; }
        public static readonly List<string> openedURLs = new List<string>();
        public static int loadedLevel => Engine.scene;
        /// <summary>
        /// Quitting only sets isQuitRequested and logs, unlike Unity, where a built player closes.
        /// </summary>
        public static void Quit() { isQuitRequested = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// The URL is only recorded in openedURLs and logged, unlike Unity, which opens it in the
        /// system browser.
        /// </summary>
        public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL " + url); }
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static void LoadLevel(int index) => Engine.RequestLoad(index);
    }

    public static partial class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string name; public double at; }

        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int frame, scene = -1;
        internal static bool building;
        static bool inFrame;
        static object pending;
        static bool Due(double at) => Time.t + 1e-6 >= at;

        /// <summary>One frame: Time, key edges, async loads, Start, Update, coroutines, Invoke, delayed Destroy, LoadLevel.</summary>
        public static void Frame(float deltaTime = 1f / 30f)
        {
            frame++;
            inFrame = true;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.t += Time.deltaTime;
            Input.Tick();
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Progress follows a fixed schedule of 0.3, 0.6 and 0.9 over three frames, and the
                // scene loads on the fourth frame, unlike Unity, where progress tracks the actual
                // loading work.
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, ++op.steps * 0.3f); continue; }
                loads.Remove(op);
                LoadNow(op.scene);
                op.progress = 1;
                op.isDone = true;
            }
            comps.RemoveAll(c => c.destroyed);
            foreach (Component c in comps.ToArray())
            {
                if (!(c is Behaviour b) || b.started || b.born >= frame || !Running(b)) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator e && b is MonoBehaviour mb && !mb.destroyed) mb.StartCoroutine(e);
            }
            foreach (Component c in comps.ToArray()) if (c is Behaviour b && b.started && Running(b)) Call(b, "Update");
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
                else if (c.frame < frame && Ready(c)) Step(c);
            }
            routines.RemoveAll(c => c.done);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.destroyed) invokes.Remove(i);
                else if (invokes.Contains(i) && Due(i.at)) { invokes.Remove(i); Call(i.owner, i.name); }
            }
            List<KeyValuePair<Object, double>> due = destroys.FindAll(d => Due(d.Value));
            destroys.RemoveAll(d => Due(d.Value));
            foreach (KeyValuePair<Object, double> d in due) Destroy(d.Key);
            for (object p = pending; p != null; p = pending)
            {
                pending = null;
                LoadNow(p);
            }
            inFrame = false;
        }

        /// <summary>Frames until `seconds` of unscaled time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            for (double t = 0; t + 1e-6 < seconds; t += deltaTime) Frame(deltaTime);
        }

        /// <summary>For tests: destroys every object; clears scenes, PlayerPrefs, input, location, Time and records.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            objects.Clear(); comps.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear(); loads.Clear(); scenes.Clear();
            pending = null; building = inFrame = false; frame = 0; scene = -1;
            PlayerPrefs.DeleteAll();
            Input.Clear();
            Time.t = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Application.isQuitRequested = false;
            Application.openedURLs.Clear();
        }

        static bool Running(Behaviour b) => !b.destroyed && b.awoken && b.en && b.go.InScene;

        // Inside a frame the load happens at the end of it; outside (host, tests) at once.
        internal static void RequestLoad(object key)
        {
            if (inFrame) pending = key; else LoadNow(key);
        }

        static void LoadNow(object key)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && (object)g.t.p == null && !g.asset && !g.persistent) Destroy(g);
            scene = key is int i ? i : scenes.FindIndex(s => s.Key == (string)key);
            // The current scene objects are destroyed before this check, so an unknown name or
            // index leaves an empty scene with index -1. Unity instead logs an error and keeps the
            // current scene.
            if (scene < 0 || scene >= scenes.Count)
            {
                Debug.Log("Scene '" + key + "' is not registered; loading an empty scene");
                scene = -1;
                return;
            }
            building = true;
            try { scenes[scene].Value(); }
            catch (Exception e) { Fail("Scene " + scenes[scene].Key, e); }
            finally { building = false; }
            WakePending();
        }

        /// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
        internal static void Step(Coroutine c)
        {
            c.frame = frame;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Fail(c.owner.GetType().Name + " coroutine", e); more = false; }
            if (!more)
            {
                c.done = true;
                // A coroutine waiting on this one goes on in the same frame.
                foreach (Coroutine r in routines.ToArray()) if (r.wait == c && !r.done) Step(r);
                return;
            }
            if (c.done) return;
            object y = c.routine.Current;
            if (y is IEnumerator nested) y = c.owner.StartCoroutine(nested);
            c.wait = y;
            c.until = y is WaitForSeconds w ? Time.t + w.seconds : 0;
        }

        static bool Ready(Coroutine c)
        {
            object w = c.wait;
            if (w is WaitForSeconds) return Due(c.until);
            if (w is Coroutine k) return k.done;
            if (w is AsyncOperation a) return a.isDone;
            if (w is WWW www) return www.isDone;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Registers a scene in build order (index 0, 1, ..).</summary>
        public static void AddScene(string name, Action builder) => Engine.scenes.Add(new KeyValuePair<string, Action>(name, builder));

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            Engine.loads.Add(op);
            return op;
        }
    }
}
