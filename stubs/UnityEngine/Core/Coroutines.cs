// Stands in for the Unity engine's coroutine types: Coroutine and the things a coroutine can yield
// (WaitForSeconds on scaled time, WaitForSecondsRealtime, WaitForEndOfFrame, WaitUntil, and any
// CustomYieldInstruction, such as WWW, which waits while keepWaiting).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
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

    // Runs as a nested routine: it is asked each frame until keepWaiting is false.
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

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.unscaled + time;
        }

        public override bool keepWaiting
        {
            get { return Time.unscaled < until; }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    // A running coroutine: a stack of routines (a yielded IEnumerator runs nested) and what the top
    // one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int lastFrame;
        double resumeAt;
        bool endOfFrame;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        // Never twice in a frame, except at the end of the frame it waited for.
        internal bool Ready(bool atEndOfFrame)
        {
            if (atEndOfFrame || endOfFrame)
            {
                return atEndOfFrame && endOfFrame;
            }
            return lastFrame != Time.frameCount && Time.scaled >= resumeAt && (waitFor == null || waitFor.done);
        }

        internal void Step()
        {
            lastFrame = Time.frameCount;
            resumeAt = 0;
            endOfFrame = false;
            waitFor = null;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                WaitForSeconds seconds = current as WaitForSeconds;
                if (seconds != null)
                {
                    resumeAt = Time.scaled + seconds.seconds;
                }
                endOfFrame = current is WaitForEndOfFrame;
                waitFor = current as Coroutine;
                return;
            }
        }
    }
}
