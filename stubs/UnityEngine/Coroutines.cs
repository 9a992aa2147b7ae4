// Stand-in for Unity's coroutine and Invoke machinery (no engine here): YieldInstruction, Coroutine, WaitFor*, CustomYieldInstruction, AsyncOperation, and the schedulers the frame loop drives.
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
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>
    /// Internal in this stub; Unity's WaitForFixedUpdate is a public class that scripts construct
    /// and yield.
    /// </summary>
    internal sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Internal here, with an internal keepWaiting; in Unity CustomYieldInstruction is public and
    /// scripts derive from it by overriding the public keepWaiting property.
    /// </summary>
    internal abstract class CustomYieldInstruction : IEnumerator
    {
        internal abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Both this class and its constructor are internal in this stub, while Unity's
    /// WaitForSecondsRealtime is public and scripts create it directly.
    /// </summary>
    internal sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float m_WaitUntilTime;

        internal WaitForSecondsRealtime(float time)
        {
            m_WaitUntilTime = Time.realtimeSinceStartup + time;
        }

        internal override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < m_WaitUntilTime; }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;
        private bool m_AllowSceneActivation = true;

        /// <summary>
        /// isDone and allowSceneActivation are internal here; in Unity both are public members of
        /// AsyncOperation, which also offers members this stub leaves out, such as priority and the
        /// completed event.
        /// </summary>
        internal bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            get { return m_Progress; }
        }

        internal bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set { m_AllowSceneActivation = value; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            Custom,
            FixedUpdate,
            EndOfFrame,
            Async,
            Other
        }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_YieldFrame;
        internal double m_ResumeTime;
        internal CustomYieldInstruction m_Custom;
        internal AsyncOperation m_Async;
        internal List<Coroutine> m_Waiters;

        /// <summary>
        /// Scripts get a Coroutine only from Coroutines.Start, as in Unity, where its constructor
        /// is not public either.
        /// </summary>
        internal Coroutine()
        {
        }
    }

    // Runs coroutines: a coroutine runs at once up to its first yield, then resumes in the frame phase its yield value asks for.
    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static void Clear()
        {
            foreach (Coroutine c in s_Running)
            {
                c.m_Done = true;
            }
            s_Running.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            s_Running.Add(c);
            Resume(c);
            return c;
        }

        private static void Resume(Coroutine c)
        {
            while (true)
            {
                if (c.m_Done)
                {
                    return;
                }
                bool more;
                try
                {
                    more = c.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    more = false;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    Finish(c);
                    return;
                }
                if (!SetWait(c, c.m_Routine.Current))
                {
                    return;
                }
            }
        }

        // Records what the coroutine waits for; true when it may go on at once.
        private static bool SetWait(Coroutine c, object value)
        {
            c.m_YieldFrame = Time.frameCount;
            c.m_Custom = null;
            c.m_Async = null;
            if (value == null)
            {
                c.m_Wait = Coroutine.Wait.NextFrame;
                return false;
            }
            WaitForSeconds seconds = value as WaitForSeconds;
            if (seconds != null)
            {
                c.m_Wait = Coroutine.Wait.Seconds;
                c.m_ResumeTime = Time.s_Time + seconds.m_Seconds;
                return false;
            }
            if (value is WaitForFixedUpdate)
            {
                c.m_Wait = Coroutine.Wait.FixedUpdate;
                return false;
            }
            if (value is WaitForEndOfFrame)
            {
                c.m_Wait = Coroutine.Wait.EndOfFrame;
                return false;
            }
            CustomYieldInstruction custom = value as CustomYieldInstruction;
            if (custom != null)
            {
                if (!custom.keepWaiting)
                {
                    return true;
                }
                c.m_Wait = Coroutine.Wait.Custom;
                c.m_Custom = custom;
                return false;
            }
            AsyncOperation async = value as AsyncOperation;
            if (async != null)
            {
                if (async.isDone)
                {
                    return true;
                }
                c.m_Wait = Coroutine.Wait.Async;
                c.m_Async = async;
                return false;
            }
            Coroutine other = value as Coroutine;
            IEnumerator nested = value as IEnumerator;
            if ((object)other == null && nested != null)
            {
                other = Start(c.m_Owner, nested);
            }
            if ((object)other != null)
            {
                if (other.m_Done)
                {
                    return true;
                }
                c.m_Wait = Coroutine.Wait.Other;
                if (other.m_Waiters == null)
                {
                    other.m_Waiters = new List<Coroutine>();
                }
                other.m_Waiters.Add(c);
                return false;
            }
            c.m_Wait = Coroutine.Wait.NextFrame;
            return false;
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            List<Coroutine> waiters = c.m_Waiters;
            c.m_Waiters = null;
            if (waiters != null)
            {
                foreach (Coroutine waiter in waiters)
                {
                    Resume(waiter);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            for (int i = 0; i < s_Running.Count; i++)
            {
                Coroutine c = s_Running[i];
                if (!c.m_Done && (object)c.m_Owner == (object)owner && match(c))
                {
                    c.m_Done = true;
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        // Resumes the coroutines whose wait is over in this phase of the frame.
        internal static void RunPhase(Coroutine.Wait phase)
        {
            int count = s_Running.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = s_Running[i];
                if (!c.m_Done && IsReady(c, phase))
                {
                    Resume(c);
                }
            }
        }

        private static bool IsReady(Coroutine c, Coroutine.Wait phase)
        {
            switch (c.m_Wait)
            {
                case Coroutine.Wait.NextFrame:
                    return phase == Coroutine.Wait.NextFrame && Time.frameCount > c.m_YieldFrame;
                case Coroutine.Wait.Seconds:
                    return phase == Coroutine.Wait.NextFrame && Time.frameCount > c.m_YieldFrame && Time.s_Time >= c.m_ResumeTime - 1e-6;
                case Coroutine.Wait.Custom:
                    if (phase != Coroutine.Wait.NextFrame || Time.frameCount <= c.m_YieldFrame)
                    {
                        return false;
                    }
                    try
                    {
                        return !c.m_Custom.keepWaiting;
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, c.m_Owner);
                        c.m_Done = true;
                        return false;
                    }
                case Coroutine.Wait.Async:
                    return phase == Coroutine.Wait.NextFrame && c.m_Async.isDone;
                case Coroutine.Wait.FixedUpdate:
                    return phase == Coroutine.Wait.FixedUpdate;
                case Coroutine.Wait.EndOfFrame:
                    return phase == Coroutine.Wait.EndOfFrame;
                default:
                    return false;
            }
        }

        internal static void Compact()
        {
            s_Running.RemoveAll(c => c.m_Done);
        }
    }

    // Runs Invoke calls when their (scaled) time comes.
    internal static class Invokes
    {
        private sealed class Call
        {
            internal MonoBehaviour Target;
            internal string MethodName;
            internal double Time;
            internal bool Cancelled;
            internal long Order;
        }

        private static readonly List<Call> s_Calls = new List<Call>();
        private static long s_Order;

        internal static void Clear()
        {
            s_Calls.Clear();
        }

        internal static void Add(MonoBehaviour target, string methodName, float time)
        {
            if (target.Info.FindMessage(methodName, false) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Call call = new Call();
            call.Target = target;
            call.MethodName = methodName;
            call.Time = UnityEngine.Time.s_Time + Math.Max(0f, time);
            call.Order = ++s_Order;
            s_Calls.Add(call);
        }

        internal static void Cancel(MonoBehaviour target, string methodName)
        {
            foreach (Call call in s_Calls)
            {
                if ((object)call.Target == (object)target && (methodName == null || call.MethodName == methodName))
                {
                    call.Cancelled = true;
                }
            }
        }

        // The calls due now, in time order; each runs once per frame at most.
        internal static void Run()
        {
            double now = UnityEngine.Time.s_Time + 1e-6;
            List<Call> due = new List<Call>();
            foreach (Call call in s_Calls)
            {
                if (!call.Cancelled && call.Time <= now)
                {
                    due.Add(call);
                }
            }
            if (due.Count == 0)
            {
                return;
            }
            due.Sort((a, b) => a.Time != b.Time ? a.Time.CompareTo(b.Time) : a.Order.CompareTo(b.Order));
            foreach (Call call in due)
            {
                if (call.Cancelled)
                {
                    continue;
                }
                if (call.Target.m_Destroyed)
                {
                    call.Cancelled = true;
                    continue;
                }
                call.Cancelled = true;
                ScriptInfo.Call(call.Target, call.Target.Info.FindMessage(call.MethodName, false));
            }
            s_Calls.RemoveAll(c => c.Cancelled);
        }
    }
}
