// Engine stand-in internals: the frame loop (Start, FixedUpdate, Update, coroutines, LateUpdate, destroys, scene ops) and object lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class EngineHooks
    {
        internal static Action<float> PhysicsStep;
        internal static Action WorldReset;
    }

    internal static class EngineLoop
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_routines = new List<Coroutine>();
        private static readonly List<Object> s_destroyQueue = new List<Object>();
        private static readonly List<(Object obj, double due)> s_timedDestroys = new List<(Object, double)>();
        private static readonly List<(AsyncOperation op, Action action)> s_sceneOps = new List<(AsyncOperation, Action)>();
        private static double s_fixedAccumulator;
        private static bool s_compactNeeded;

        // ---- messages ----

        internal static void Call(Messages.Invoker invoker, MonoBehaviour target, object arg = null)
        {
            // With ThrowOnException set, an exception from a message leaves the frame loop. Unity
            // only logs it and goes on to the next script.
            if (EngineHost.ThrowOnException)
            {
                invoker(target, arg);
                return;
            }
            try
            {
                invoker(target, arg);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- lifecycle ----

        internal static void RegisterBehaviour(MonoBehaviour behaviour)
        {
            behaviour.m_messages = Messages.For(behaviour.GetType());
            s_behaviours.Add(behaviour);
        }

        /// <summary>Awake the first time, then OnEnable if enabled; Start is queued for the next frame pass.</summary>
        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                if (mb.m_messages.Awake != null) Call(mb.m_messages.Awake, mb);
            }
            if (mb.m_enabled && !mb.m_enabledInWorld && !mb.m_destroyed && mb.m_gameObject.IsLive && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_enabledInWorld = true;
                if (mb.m_messages.OnEnable != null) Call(mb.m_messages.OnEnable, mb);
                QueueStart(mb);
            }
        }

        private static void QueueStart(MonoBehaviour mb)
        {
            if (mb.m_started || mb.m_startQueued) return;
            mb.m_startQueued = true;
            s_startQueue.Add(mb);
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_enabledInWorld) return;
            mb.m_enabledInWorld = false;
            if (mb.m_messages.OnDisable != null) Call(mb.m_messages.OnDisable, mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_destroyed || mb.m_gameObject == null || !mb.m_gameObject.IsLive) return;
            if (mb.m_enabled)
            {
                if (mb.m_awoken && mb.m_gameObject.activeInHierarchy) AwakeAndEnable(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        /// <summary>The object has just become active in the hierarchy: wake it and its active children.</summary>
        internal static void ActivateTree(GameObject go)
        {
            Component[] components = go.m_components.ToArray();
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb && !mb.m_destroyed) AwakeAndEnable(mb);
                if (!go.activeInHierarchy || go.m_destroyed) return;
            }
            Transform[] children = go.m_transform.m_children.ToArray();
            foreach (Transform child in children)
            {
                if (child.m_gameObject.m_activeSelf && child.m_parent == go.m_transform) ActivateTree(child.m_gameObject);
                if (!go.activeInHierarchy || go.m_destroyed) return;
            }
        }

        /// <summary>The object has just become inactive in the hierarchy: OnDisable and its coroutines stop.</summary>
        internal static void DeactivateTree(GameObject go)
        {
            Component[] components = go.m_components.ToArray();
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    StopAll(mb);
                }
            }
            Transform[] children = go.m_transform.m_children.ToArray();
            foreach (Transform child in children)
            {
                if (child.m_gameObject.m_activeSelf) DeactivateTree(child.m_gameObject);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            if (t > 0f) s_timedDestroys.Add((obj, Time.s_time + t));
            else s_destroyQueue.Add(obj);
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy, then the object reads as null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            s_compactNeeded = true;
            if (obj is GameObject go)
            {
                if (go.IsLive && go.activeInHierarchy) DeactivateTree(go);
                if (go.IsLive) CallOnDestroy(go);
                Transform parent = go.m_transform.m_parent;
                if (parent != null)
                {
                    go.m_sceneHandle = go.m_transform.root.m_gameObject.m_sceneHandle;
                    parent.m_children.Remove(go.m_transform);
                    go.m_transform.m_parent = null;
                }
                MarkDestroyed(go);
            }
            else if (obj is Component component)
            {
                // Unity logs an error when a Transform is destroyed on its own, while here the
                // call returns without doing anything.
                if (component is Transform) return;
                if (component is MonoBehaviour mb)
                {
                    Disable(mb);
                    StopAll(mb);
                    if (mb.m_awoken && mb.m_messages.OnDestroy != null) Call(mb.m_messages.OnDestroy, mb);
                }
                component.m_gameObject?.m_components.Remove(component);
                component.m_destroyed = true;
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed && mb.m_messages.OnDestroy != null) Call(mb.m_messages.OnDestroy, mb);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray()) CallOnDestroy(child.m_gameObject);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
                if (c is MonoBehaviour mb) StopAll(mb);
            }
            foreach (Transform child in go.m_transform.m_children) MarkDestroyed(child.m_gameObject);
        }

        private static void ProcessDestroys()
        {
            for (int i = 0; i < s_timedDestroys.Count;)
            {
                if (Time.s_time + 1e-6 >= s_timedDestroys[i].due)
                {
                    s_destroyQueue.Add(s_timedDestroys[i].obj);
                    s_timedDestroys.RemoveAt(i);
                }
                else i++;
            }
            for (int i = 0; i < s_destroyQueue.Count; i++) DestroyNow(s_destroyQueue[i]);
            s_destroyQueue.Clear();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour host, IEnumerator routine)
        {
            if (!host.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + host.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(host, routine);
            (host.m_routines ??= new List<Coroutine>()).Add(co);
            s_routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            Finish(co);
        }

        private static void StopAll(MonoBehaviour mb)
        {
            if (mb.m_routines == null) return;
            foreach (Coroutine co in mb.m_routines) co.m_done = true;
            mb.m_routines.Clear();
        }

        private static void Finish(Coroutine co)
        {
            if (co.m_done) return;
            co.m_done = true;
            co.m_host.m_routines?.Remove(co);
        }

        // Runs the routine until it yields something to wait for, or ends.
        private static void Advance(Coroutine co)
        {
            co.m_wakeTime = double.NegativeInfinity;
            co.m_waitOperation = null;
            co.m_waitRoutine = null;
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Finish(co);
                    if (EngineHost.ThrowOnException) throw;
                    Debug.LogException(e);
                    return;
                }
                if (co.m_done) return;
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                co.m_resumeFrame = Time.s_frameCount + 1;
                switch (current)
                {
                    case WaitForSeconds wait:
                        co.m_wakeTime = Time.s_time + wait.m_Seconds;
                        return;
                    case IEnumerator nested:
                        co.m_stack.Push(nested);
                        continue;
                    case AsyncOperation operation:
                        co.m_waitOperation = operation;
                        return;
                    case Coroutine other:
                        co.m_waitRoutine = other;
                        return;
                    // Every other yield value lands here. Unity resumes after WaitForFixedUpdate
                    // at the next physics step and after WaitForEndOfFrame once the frame is
                    // rendered, while this loop resumes both in the next frame's coroutine pass
                    // after Update.
                    default:
                        return;     // null, 0 or anything else: the next frame
                }
            }
        }

        private static void RunCoroutines()
        {
            int count = s_routines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine co = s_routines[i];
                if (co.m_done) continue;
                MonoBehaviour host = co.m_host;
                if (host.m_destroyed || !host.m_gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Time.s_frameCount < co.m_resumeFrame) continue;
                if (Time.s_time + 1e-6 < co.m_wakeTime) continue;
                if (co.m_waitOperation != null && !co.m_waitOperation.m_isDone) continue;
                if (co.m_waitRoutine != null && !co.m_waitRoutine.m_done) continue;
                Advance(co);
            }
        }

        // ---- scene operations ----

        internal static void QueueSceneOperation(AsyncOperation op, Action action) => s_sceneOps.Add((op, action));

        internal static void RunSceneOperations()
        {
            if (s_sceneOps.Count == 0) return;
            var batch = s_sceneOps.ToArray();
            s_sceneOps.Clear();
            foreach (var (op, action) in batch)
            {
                action();
                op.m_isDone = true;
            }
        }

        // ---- the frame ----

        private static void RunStarts()
        {
            if (s_startQueue.Count == 0) return;
            MonoBehaviour[] batch = s_startQueue.ToArray();
            s_startQueue.Clear();
            foreach (MonoBehaviour mb in batch)
            {
                mb.m_startQueued = false;
                // An object whose Destroy is pending (e.g. a duplicate singleton destroyed in its Awake) gets no Start.
                if (mb.m_destroyed || mb.m_started || !mb.m_enabledInWorld || s_destroyQueue.Contains(mb.m_gameObject)) continue;
                mb.m_started = true;
                if (mb.m_messages.Start == null) continue;
                if (EngineHost.ThrowOnException)
                {
                    if (mb.m_messages.Start(mb, null) is IEnumerator routine) mb.StartCoroutine(routine);
                    continue;
                }
                try
                {
                    if (mb.m_messages.Start(mb, null) is IEnumerator routine) mb.StartCoroutine(routine);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private enum Pass { FixedUpdate, Update, LateUpdate }

        private static void RunPass(Pass pass)
        {
            int count = s_behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = s_behaviours[i];
                if (!mb.m_started || !mb.m_enabledInWorld || mb.m_destroyed) continue;
                Messages.Invoker invoker = pass == Pass.Update ? mb.m_messages.Update
                    : pass == Pass.FixedUpdate ? mb.m_messages.FixedUpdate : mb.m_messages.LateUpdate;
                if (invoker != null) Call(invoker, mb);
            }
        }

        internal static void RunFrame()
        {
            Time.s_frameCount++;
            float delta = Time.deltaTime;
            Time.s_time += delta;
            Input.BeginFrame();

            RunStarts();
            s_fixedAccumulator += delta;
            double step = Time.fixedDeltaTime;
            while (s_fixedAccumulator >= step - 1e-7)
            {
                s_fixedAccumulator -= step;
                Time.s_inFixedStep = true;
                try
                {
                    RunPass(Pass.FixedUpdate);
                    EngineHooks.PhysicsStep?.Invoke((float)step);
                }
                finally
                {
                    Time.s_inFixedStep = false;
                }
                RunStarts();
            }

            RunStarts();
            RunPass(Pass.Update);
            RunCoroutines();
            RunPass(Pass.LateUpdate);
            ProcessDestroys();
            RunSceneOperations();
            Input.EndFrame();
            Compact();
        }

        private static void Compact()
        {
            s_routines.RemoveAll(co => co.m_done);
            if (!s_compactNeeded) return;
            s_compactNeeded = false;
            s_objects.RemoveAll(go => go.m_destroyed);
            s_behaviours.RemoveAll(mb => mb.m_destroyed);
        }

        // ---- prefabs and reset ----

        /// <summary>Takes a hierarchy out of the world: it becomes an asset that never receives messages.</summary>
        internal static void MakePrefab(GameObject root)
        {
            if (root.m_transform.m_parent != null) root.m_transform.SetParent(null, true);
            MarkPrefab(root);
            root.m_activeSelf = true;
            root.m_sceneHandle = SceneManagement.SceneManager.NoSceneHandle;
            s_objects.Remove(root);
            s_compactNeeded = true;
        }

        private static void MarkPrefab(GameObject go)
        {
            go.m_isPrefab = true;
            s_objects.Remove(go);
            foreach (Component c in go.m_components)
            {
                if (c is MonoBehaviour mb)
                {
                    StopAll(mb);
                    mb.m_enabledInWorld = false;
                    s_behaviours.Remove(mb);
                    s_startQueue.Remove(mb);
                    mb.m_startQueued = false;
                }
            }
            foreach (Transform child in go.m_transform.m_children) MarkPrefab(child.m_gameObject);
        }

        /// <summary>Everything is gone without messages: objects, prefabs, routines, pending destroys and scene operations.</summary>
        internal static void ResetWorld()
        {
            foreach (GameObject go in s_objects) MarkDestroyed(go);
            foreach (MonoBehaviour mb in s_behaviours) mb.m_destroyed = true;
            s_objects.Clear();
            s_behaviours.Clear();
            s_startQueue.Clear();
            foreach (Coroutine co in s_routines) co.m_done = true;
            s_routines.Clear();
            s_destroyQueue.Clear();
            s_timedDestroys.Clear();
            s_sceneOps.Clear();
            s_fixedAccumulator = 0;
            s_compactNeeded = false;
        }
    }
}
