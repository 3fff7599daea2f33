// Part of the Unity stand-in: the player loop. It keeps the scene's objects, runs Awake, OnEnable,
// Start, FixedUpdate, physics, Update, Invoke, coroutines and LateUpdate each frame of 1/60 s of game
// time, and carries out Destroy and level loads at the end of the frame, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(Object obj, float at)> timedDestroy = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        internal static bool inFrame;
        static readonly List<Action> later = new List<Action>();

        /// <summary>Runs an action at the start of the next frame.</summary>
        internal static void Later(Action a) => later.Add(a);

        class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }

        internal static void Reset()
        {
            objects.Clear(); components.Clear(); later.Clear(); colliders.Clear(); bodies.Clear(); toStart.Clear(); toDestroy.Clear(); timedDestroy.Clear(); invokes.Clear();
            Coroutines.Clear();
            inFrame = false;
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed);
        internal static IEnumerable<Component> SceneComponents() => components.Where(c => !c.destroyed);

        /// <summary>Components of a kind in drawing order: roots by their canvas's sorting order, equal
        /// orders as loaded, each hierarchy depth first.</summary>
        internal static List<T> DrawOrder<T>()
        {
            var list = new List<T>();
            foreach (var root in objects.Where(o => !o.destroyed && o.transform.parent == null)
                .OrderBy(o => o.GetComponent<Canvas>()?.sortingOrder ?? 0).ToArray())
                list.AddRange(root.GetComponentsInChildren<T>(true));
            return list;
        }

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
            foreach (var c in go.components) Track(c);
        }

        static void Track(Component c)
        {
            components.Add(c);
            if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody rb) bodies.Add(rb);
        }

        /// <summary>Puts a built hierarchy into the scene, then wakes what is active in it.</summary>
        internal static void AddToScene(GameObject root)
        {
            var all = new List<GameObject>();
            Walk(root.transform, t => all.Add(t.gameObject));
            foreach (var go in all) Register(go);
            foreach (var go in all)
                if (go.activeInHierarchy) Wake(go);
        }

        static void Walk(Transform t, Action<Transform> f)
        {
            f(t);
            foreach (var c in t.children.ToArray()) Walk(c, f);
        }

        static void Wake(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) WakeOne(mb);
        }

        static void WakeOne(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.isEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Messages.Call(mb, "OnEnable");
                if (!mb.started && !toStart.Contains(mb)) toStart.Add(mb);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            Track(c);
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) WakeOne(mb);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (!go.inScene) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            var affected = new List<GameObject>();
            CollectAffected(go.transform, affected);
            foreach (var g in affected)
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (now) WakeOne(mb);
                    else
                    {
                        if (mb.awoken && mb.isEnabled) Messages.Call(mb, "OnDisable");
                        Coroutines.Stop(mb, c => true);
                    }
                }
        }

        static void CollectAffected(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (var c in t.children.ToArray())
                if (c.gameObject.active) CollectAffected(c, list);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.gameObject.inScene || !mb.gameObject.activeInHierarchy || !mb.awoken) return;
            if (mb.isEnabled) WakeOne(mb);
            else Messages.Call(mb, "OnDisable");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            if (t > 0) timedDestroy.Add((obj, Time.time + t));
            else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy)
                        Walk(go.transform, t =>
                        {
                            if (!t.gameObject.activeInHierarchy) return;
                            foreach (var c in t.gameObject.components.ToArray())
                                if (c is MonoBehaviour mb && mb.awoken && mb.isEnabled) Messages.Call(mb, "OnDisable");
                        });
                    Walk(go.transform, t =>
                    {
                        foreach (var c in t.gameObject.components.ToArray())
                            if (c is MonoBehaviour mb && mb.awoken) Messages.Call(mb, "OnDestroy");
                    });
                    Walk(go.transform, t =>
                    {
                        foreach (var c in t.gameObject.components) Forget(c);
                        t.gameObject.destroyed = true;
                    });
                    go.transform.parentT?.children.Remove(go.transform);
                    go.transform.parentT = null;
                    break;
                case Transform _:
                    Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour m && m.awoken)
                    {
                        if (m.isEnabled && c.gameObject.activeInHierarchy) Messages.Call(m, "OnDisable");
                        Messages.Call(m, "OnDestroy");
                    }
                    Forget(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                Coroutines.Stop(mb, c => true);
                invokes.RemoveAll(i => i.target == mb);
                toStart.Remove(mb);
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            invokes.Add(new Invocation { target = mb, method = method, at = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) =>
            invokes.Exists(i => i.target == mb && i.method == method);

        static void RunStarts()
        {
            while (toStart.Count > 0)
            {
                var batch = toStart.ToArray();
                toStart.Clear();
                foreach (var mb in batch)
                {
                    if (mb.started || mb.destroyed) continue;
                    if (!mb.isEnabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !Messages.Has(mb.GetType(), message)) continue;
                if (mb.destroyed || !mb.started || !mb.isEnabled || !mb.gameObject.activeInHierarchy) continue;
                Messages.Call(mb, message);
            }
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (Time.time < i.at - 1e-5f || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (!i.target) continue;
                if (!Messages.Call(i.target, i.method))
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        /// <summary>Runs one frame of the player loop.</summary>
        internal static void Frame()
        {
            inFrame = true;
            try
            {
                Time.BeginFrame();
                Input.BeginFrame();
                foreach (var a in later.ToArray()) { later.Remove(a); Messages.Run(a); }
                RunStarts();
                if (Time.timeScale > 0)
                {
                    // FixedUpdate and the physics step run exactly once per frame while timeScale
                    // is above zero, and the step uses the frame's deltaTime. Unity instead runs
                    // them zero or more times a frame on its own fixed timestep.
                    CallAll("FixedUpdate");
                    Physics.Step(Time.deltaTime);
                    Coroutines.Resume(Coroutine.Wait.Fixed);
                }
                RunStarts();
                CallAll("Update");
                RunInvokes();
                Coroutines.Resume(Coroutine.Wait.Frame);
                CallAll("LateUpdate");
                Coroutines.Resume(Coroutine.Wait.EndOfFrame);
                EndOfFrame();
                Input.EndFrame();
            }
            finally
            {
                inFrame = false;
            }
        }

        internal static void EndOfFrame()
        {
            foreach (var d in timedDestroy.ToArray())
                if (Time.time >= d.at) { timedDestroy.Remove(d); if (!toDestroy.Contains(d.obj)) toDestroy.Add(d.obj); }
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            Compact();
            Application.RunPendingLoads();
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(c => c.destroyed);
        }

        /// <summary>Destroys every scene object not kept with DontDestroyOnLoad.</summary>
        internal static void UnloadScene()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            Compact();
            invokes.RemoveAll(i => !i.target);
            timedDestroy.Clear();
            toDestroy.Clear();
        }
    }
}
