// Stand-in for the Unity engine (UnityEngine.Events): UnityEvents really call their listeners. A persistent call
// (UnityEventTools, the editor's API that a scene or prefab file's wiring stands for) is kept apart from the listeners
// added at run time: Instantiate copies the persistent calls alone, pointed at the copy's objects, and
// RemoveAllListeners leaves them, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    public abstract class UnityEventBase
    {
        /// <summary>A call that the scene or prefab holds: a method of a UnityEngine.Object, with its own argument or the event's.</summary>
        internal sealed class PersistentCall
        {
            internal Delegate call;
            internal object[] arguments;
        }

        internal readonly List<PersistentCall> persistent = new List<PersistentCall>();
        internal readonly List<Delegate> listeners = new List<Delegate>();

        public int GetPersistentEventCount() { return persistent.Count; }

        public Object GetPersistentTarget(int index) { return (Object)persistent[index].call.Target; }

        public string GetPersistentMethodName(int index) { return persistent[index].call.Method.Name; }

        public void RemoveAllListeners() { listeners.Clear(); }

        protected void Add(Delegate d) { if (d != null) listeners.Add(d); }

        protected void Remove(Delegate d) { listeners.Remove(d); }

        /// <summary>Arguments null: the call gets the event's own.</summary>
        internal void AddPersistent(Delegate call, params object[] arguments)
        {
            if (!(call.Target is Object)) throw new ArgumentException("Could not register callback " + call.Method.Name + ": a persistent call's target must be a UnityEngine.Object");
            persistent.Add(new PersistentCall { call = call, arguments = arguments });
        }

        /// <summary>Calls the persistent calls, then the run-time listeners; a call without its own argument gets the event's.</summary>
        protected void Fire(object[] args)
        {
            foreach (PersistentCall p in persistent.ToArray()) Call(p.call, p.arguments ?? args);
            foreach (Delegate d in listeners.ToArray()) Call(d, args);
        }

        private static void Call(Delegate d, object[] args)
        {
            try { d.DynamicInvoke(args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>Instantiate's copy: the persistent calls, their targets and object arguments mapped through the copy.</summary>
        internal UnityEventBase Clone(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall p in persistent)
            {
                var target = map((Object)p.call.Target);
                copy.persistent.Add(new PersistentCall
                {
                    call = Delegate.CreateDelegate(p.call.GetType(), target, p.call.Method),
                    arguments = p.arguments == null ? null : Array.ConvertAll(p.arguments, a => a is Object o ? map(o) : a),
                });
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { Fire(new object[0]); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { Fire(new object[] { arg0 }); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { Fire(new object[] { arg0, arg1 }); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { Fire(new object[] { arg0, arg1, arg2 }); }
    }

    /// <summary>The host's part (the editor's UnityEditor.Events.UnityEventTools): the wiring a scene or prefab file holds,
    /// a persistent call to a method of a UnityEngine.Object, with the event's argument or one of its own.</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { unityEvent.AddPersistent(call, null); }
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { unityEvent.AddPersistent(call, null); }
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) { unityEvent.AddPersistent(call); }
        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) { unityEvent.AddPersistent(call, argument); }
        public static void AddFloatPersistentListener(UnityEventBase unityEvent, UnityAction<float> call, float argument) { unityEvent.AddPersistent(call, argument); }
        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument) { unityEvent.AddPersistent(call, argument); }
        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument) { unityEvent.AddPersistent(call, argument); }
        public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : Object { unityEvent.AddPersistent(call, argument); }
    }
}
