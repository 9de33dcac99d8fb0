// Stand-in for Unity (not the real engine): the player loop. The host and the tests advance time only
// through EngineLoop.Step, which runs Start, FixedUpdate (and the physics step), Update, Invoke, coroutines,
// LateUpdate, end-of-frame coroutines, the destroys that are due, and a pending scene load, in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        class InvokeEntry { public MonoBehaviour owner; public string method; public float at; public float repeat; }

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static float fixedAccumulator;

        /// <summary>Exceptions thrown by the scripts' messages and coroutines, logged and counted as the engine does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        static partial void StepPhysics(float fixedDeltaTime);

        /// <summary>Advances one frame of dt unscaled seconds (default 1/60 s).</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            foreach (MonoBehaviour mb in Behaviours(false))
                if (!mb.started && mb.awoken) { mb.started = true; Messages.Call(mb, "Start"); }

            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Call("FixedUpdate");
                StepPhysics(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                Resume(c => c.waitingOn is WaitForFixedUpdate);
            }

            Call("Update");
            RunInvokes();
            Resume(c => c.waitingOn == null ? Time.frameCount > c.startFrame
                : c.waitingOn is WaitForSeconds ? Time.time >= c.resumeAt
                : c.waitingOn is Coroutine inner && inner.done);
            Call("LateUpdate");
            Resume(c => c.waitingOn is WaitForEndOfFrame);
            RunDestroys();
            SceneManagement.SceneManager.ProcessPendingLoad();
        }

        /// <summary>For the host and tests: destroys every object, kept ones too, and clears what the loop holds.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.Live.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Exceptions.Clear();
            Time.Reset();
            Random.Reseed(0);
            fixedAccumulator = 0f;
            Application.Reset();
            SceneManagement.SceneManager.BuildScene = null;
            InputSystem.Mouse.ResetDevices();
            EventSystems.EventSystem.current = null;
            Resources.Reset();
        }

        static IEnumerable<MonoBehaviour> Behaviours(bool startedOnly)
        {
            foreach (GameObject go in GameObject.Live.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && (!startedOnly || mb.started)) yield return mb;
            }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour mb in Behaviours(true))
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Messages.Call(mb, message);
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Messages.Call(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Messages.Call(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy != active) return;
                if (active)
                {
                    if (!c.awoken) Awaken(c);
                    else if (c is Behaviour b && b.enabled) Messages.Call(c, "OnEnable");
                }
                else if (c.awoken)
                {
                    if (c is Behaviour b && b.enabled) Messages.Call(c, "OnDisable");
                    if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            // An inactive owner gets a Coroutine already marked done, with nothing logged, where
            // Unity logs an error that the coroutine couldn't be started.
            if (routine == null || !owner.gameObject.activeInHierarchy) { c.done = true; return c; }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { Finish(c); return; }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                Finish(c);
                return;
            }
            object y = c.routine.Current;
            c.startFrame = Time.frameCount;
            c.waitingOn = y;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                c.waitingOn = StartCoroutine(c.owner, nested);
            else if (y is CustomYieldInstruction cy && !cy.keepWaiting)
                c.waitingOn = null;
            else if (y != null && !(y is YieldInstruction) && !(y is CustomYieldInstruction))
                c.waitingOn = null;
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || c.owner.gameObject == null || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                object w = c.waitingOn;
                // keepWaiting is polled in every Resume pass, after each fixed step and at end of
                // frame as well, so a CustomYieldInstruction can go on earlier than in Unity,
                // which checks it once a frame after Update.
                bool go = w is CustomYieldInstruction cy ? !cy.keepWaiting : ready(c);
                if (go) Advance(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine, IEnumerator enumerator)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == owner && (c == routine || (enumerator != null && c.routine == enumerator))) Finish(c);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (c.owner == owner) Finish(c);
        }

        // Invoke
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
            => invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Any(i => i.owner == owner && i.method == method);

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.at || !invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
                if (i.owner.gameObject.activeInHierarchy) Messages.Invoke(i.owner, i.method, null);
            }
        }

        // Destroy
        internal static void ScheduleDestroy(Object obj, float at) => destroys.Add((obj, at));

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
                if (d.at <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, wasActive);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                GameObject.Live.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c.awoken && active && c is Behaviour b && b.enabled) Messages.Call(c, "OnDisable");
            if (c.awoken) Messages.Call(c, "OnDestroy");
            if (c is MonoBehaviour mb) { StopAllCoroutines(mb); CancelInvoke(mb, null); }
            c.destroyed = true;
        }
    }
}
