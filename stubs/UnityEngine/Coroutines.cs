// Stand-in for the Unity engine (UnityEngine): coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal string methodName;
        internal string invokeName;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        private double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.running.Remove(this);
        }

        /// <summary>Whether what the coroutine waits on is over, in the frame's ordinary phase or at its end.</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (waitingOn is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.timeAsDouble >= resumeAt - 1e-6;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case IAsyncResult r: return r.IsCompleted;
                case System.Threading.WaitHandle h: return h.WaitOne(0);
                default: return true;
            }
        }

        /// <summary>Runs the routine to its next yield.</summary>
        internal void Step()
        {
            while (!done)
            {
                if (stack.Count == 0) { Stop(); return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!moved) { stack.Pop(); continue; }
                object yielded = top.Current;
                if (yielded is IEnumerator nested) { stack.Push(nested); continue; }
                waitingOn = yielded;
                if (yielded is WaitForSeconds w) resumeAt = Time.timeAsDouble + w.seconds;
                return;
            }
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly double until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartupAsDouble + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartupAsDouble < until - 1e-6; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool finished;
        public bool isDone { get { return finished; } }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            finished = true;
            progress = 1f;
            completed?.Invoke(this);
        }
    }
}
