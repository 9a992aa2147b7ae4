// Stand-in for UnityEngine's Animator, AnimatorStateInfo, AnimatorTransitionInfo, AnimatorControllerParameter(Type) (no engine here): one layer of states that the host declares as the prefab's controller would (AddParameter, AddState, AddTransition, AddEvent); parameters, Play, timed states, StateMachineBehaviour calls and animation events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        private string m_Name = "";

        public string name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        internal AnimatorControllerParameterType type { get; set; }

        // The controller's default values (stand-in set-up, as in the editor's AnimatorController).
        internal float defaultFloat { get; set; }

        internal int defaultInt { get; set; }

        internal bool defaultBool { get; set; }
    }

    public struct AnimatorStateInfo
    {
        private int m_FullPathHash;
        private int m_ShortNameHash;
        private float m_NormalizedTime;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float normalizedTime)
        {
            m_FullPathHash = fullPathHash;
            m_ShortNameHash = shortNameHash;
            m_NormalizedTime = normalizedTime;
        }

        // True for the state's name or its full path ("Base Layer.Name").
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_FullPathHash || hash == m_ShortNameHash;
        }

        // Time in the state over its length: the integer part counts the loops, and it keeps growing past 1
        // for a state that does not loop, as in Unity.
        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }
    }

    // State changes are immediate here, so there is never a transition to describe.
    public struct AnimatorTransitionInfo
    {
        public bool IsName(string name)
        {
            return false;
        }
    }

    public class Animator : Behaviour
    {
        private const string LayerName = "Base Layer.";

        private class Parameter
        {
            internal string Name;
            internal AnimatorControllerParameterType Type;
            internal float DefaultFloat;
            internal int DefaultInt;
            internal bool DefaultBool;
            internal float FloatValue;
            internal bool BoolValue;

            internal void Reset()
            {
                FloatValue = DefaultFloat;
                BoolValue = DefaultBool;
            }
        }

        private class StateEvent
        {
            internal float NormalizedTime;
            internal string Function;
            internal object Argument;
        }

        private class State
        {
            internal string Name;
            internal float Length;
            internal bool Loop;
            internal string Next;
            internal int ShortNameHash;
            internal int FullPathHash;
            internal StateMachineBehaviour[] Behaviours;
            internal List<StateEvent> Events = new List<StateEvent>();

            // A state without length (no motion) runs for one second, as an empty state does in Unity.
            internal float EffectiveLength
            {
                get { return Length > 0f ? Length : 1f; }
            }
        }

        private class Transition
        {
            internal string Parameter;
            internal string ToState;
            internal bool OnTrue;
        }

        private List<Parameter> m_Parameters = new List<Parameter>();
        private List<State> m_States = new List<State>();
        private List<Transition> m_Transitions = new List<Transition>();
        private float m_Speed = 1f;

        // Run-time state: the current state (-1 before the first update), its time in seconds, a state asked
        // for by Play and the time to start it at.
        private int m_Current = -1;
        private float m_Time;
        private int m_Pending = -1;
        private float m_PendingTime;
        // Events at the very start of a state fire on the frame it is entered.
        private bool m_FromStart;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public bool isInitialized
        {
            get { return true; }
        }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                AnimatorControllerParameter[] result = new AnimatorControllerParameter[m_Parameters.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    Parameter p = m_Parameters[i];
                    result[i] = new AnimatorControllerParameter
                    {
                        name = p.Name,
                        type = p.Type,
                        defaultFloat = p.DefaultFloat,
                        defaultInt = p.DefaultInt,
                        defaultBool = p.DefaultBool
                    };
                }
                return result;
            }
        }

        // Unity's hash of a state or parameter name (CRC-32 of the UTF-8 bytes).
        internal static int StringToHash(string name)
        {
            if (name == null)
            {
                name = "";
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        // ---- Stand-in set-up (what the prefab's AnimatorController would hold; host only) ----

        // Declares a parameter (stand-in only). A parameter that scripts set without a declaration is declared then
        // with the setter's type, since the game's controllers hold every parameter its code sets.
        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            AddParameter(new AnimatorControllerParameter { name = name, type = type });
        }

        // Declares a parameter with its default value (stand-in only).
        private void AddParameter(AnimatorControllerParameter parameter)
        {
            Parameter p = FindParameter(parameter.name);
            if (p == null)
            {
                p = new Parameter { Name = parameter.name };
                m_Parameters.Add(p);
            }
            p.Type = parameter.type;
            p.DefaultFloat = parameter.defaultFloat;
            p.DefaultInt = parameter.defaultInt;
            p.DefaultBool = parameter.defaultBool;
            p.Reset();
        }

        // Declares a state (stand-in only): its clip length in seconds, whether it loops, the state that follows
        // when a non-looping state reaches normalizedTime 1, and the StateMachineBehaviours on it. The first state
        // added is the default state, entered when the Animator first updates.
        public void AddState(string name, float length, bool loop = false, string next = null, params StateMachineBehaviour[] behaviours)
        {
            State state = new State
            {
                Name = name,
                Length = length,
                Loop = loop,
                Next = next,
                ShortNameHash = StringToHash(name),
                FullPathHash = StringToHash(LayerName + name),
                Behaviours = behaviours ?? new StateMachineBehaviour[0]
            };
            int index = FindState(StringToHash(name));
            if (index >= 0)
            {
                state.Events = m_States[index].Events;
                m_States[index] = state;
            }
            else
            {
                m_States.Add(state);
            }
        }

        // Declares a transition (stand-in only): a trigger being set, or a bool becoming (or being) onTrue, enters
        // toState when the Animator is not already in it; the first transition that applies wins, and a trigger is
        // consumed when it causes a transition.
        public void AddTransition(string parameter, string toState, bool onTrue = true)
        {
            m_Transitions.Add(new Transition { Parameter = parameter, ToState = toState, OnTrue = onTrue });
        }

        // Declares an animation event (stand-in only): when the state's time passes normalizedTime (each loop for a
        // looping state), function is sent with SendMessage to the Animator's GameObject, with the argument if any.
        public void AddEvent(string state, float normalizedTime, string function, object argument = null)
        {
            int index = FindState(StringToHash(state));
            if (index < 0)
            {
                throw new ArgumentException("AddEvent: no state " + state + " (add the state first)");
            }
            m_States[index].Events.Add(new StateEvent { NormalizedTime = normalizedTime, Function = function, Argument = argument });
        }

        // ---- Parameters ----

        public void SetBool(string name, bool value)
        {
            Parameter p = ParameterForSet(name, AnimatorControllerParameterType.Bool);
            if (p != null)
            {
                p.BoolValue = value;
            }
        }

        public bool GetBool(string name)
        {
            Parameter p = FindParameter(name);
            return p != null && (p.Type == AnimatorControllerParameterType.Bool || p.Type == AnimatorControllerParameterType.Trigger) && p.BoolValue;
        }

        public void SetFloat(string name, float value)
        {
            Parameter p = ParameterForSet(name, AnimatorControllerParameterType.Float);
            if (p != null)
            {
                p.FloatValue = value;
            }
        }

        public void SetTrigger(string name)
        {
            Parameter p = ParameterForSet(name, AnimatorControllerParameterType.Trigger);
            if (p != null)
            {
                p.BoolValue = true;
            }
        }

        private Parameter FindParameter(string name)
        {
            for (int i = 0; i < m_Parameters.Count; i++)
            {
                if (m_Parameters[i].Name == name)
                {
                    return m_Parameters[i];
                }
            }
            return null;
        }

        // The parameter a setter writes: bools and triggers take each other's setters (as in Unity); another type
        // is a mismatch and the value is dropped.
        private Parameter ParameterForSet(string name, AnimatorControllerParameterType type)
        {
            Parameter p = FindParameter(name);
            if (p == null)
            {
                p = new Parameter { Name = name, Type = type };
                m_Parameters.Add(p);
                return p;
            }
            bool boolLike = type == AnimatorControllerParameterType.Bool || type == AnimatorControllerParameterType.Trigger;
            bool isBoolLike = p.Type == AnimatorControllerParameterType.Bool || p.Type == AnimatorControllerParameterType.Trigger;
            if (boolLike ? isBoolLike : p.Type == type)
            {
                return p;
            }
            Debug.LogWarning("Parameter type '" + name + "' does not match.");
            return null;
        }

        // ---- States ----

        // Goes to the state (by name or "Base Layer.Name") at the next update. With the default normalizedTime a
        // state that is already playing goes on; otherwise the state starts at normalizedTime.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (m_States.Count == 0)
            {
                return;
            }
            int index = FindState(StringToHash(stateName));
            if (index < 0)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            if (float.IsNegativeInfinity(normalizedTime) && index == m_Current)
            {
                m_Pending = -1;
                return;
            }
            m_Pending = index;
            m_PendingTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * m_States[index].EffectiveLength;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (m_Current >= 0)
            {
                return Info(m_Current);
            }
            if (m_States.Count > 0)
            {
                State first = m_States[0];
                return new AnimatorStateInfo(first.FullPathHash, first.ShortNameHash, 0f);
            }
            return default(AnimatorStateInfo);
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
        {
            return default(AnimatorTransitionInfo);
        }

        private int FindState(int hash)
        {
            for (int i = 0; i < m_States.Count; i++)
            {
                if (m_States[i].ShortNameHash == hash || m_States[i].FullPathHash == hash)
                {
                    return i;
                }
            }
            return -1;
        }

        private AnimatorStateInfo Info(int index)
        {
            State s = m_States[index];
            return new AnimatorStateInfo(s.FullPathHash, s.ShortNameHash, m_Time / s.EffectiveLength);
        }

        // ---- Engine ----

        // Each frame: enter the default state (or the one Play asked for) at the first update, else switch for Play
        // or a transition; advance the time by deltaTime * speed and send the events passed; follow `next` at the end
        // of a non-looping state; OnStateUpdate on a state that was not entered this frame.
        internal override void EngineUpdate()
        {
            if (m_States.Count == 0)
            {
                return;
            }
            bool entered = true;
            if (m_Current < 0)
            {
                int start = m_Pending >= 0 ? m_Pending : 0;
                float time = m_Pending >= 0 ? m_PendingTime : 0f;
                m_Pending = -1;
                Enter(start, time);
            }
            else if (m_Pending >= 0)
            {
                int target = m_Pending;
                m_Pending = -1;
                Switch(target, m_PendingTime);
            }
            else if (!TakeTransition())
            {
                entered = false;
            }
            if (!Live() || m_Current < 0)
            {
                return;
            }

            int current = m_Current;
            State state = m_States[current];
            float before = m_Time;
            m_Time += Time.deltaTime * m_Speed;
            FireEvents(state, before / state.EffectiveLength, m_Time / state.EffectiveLength);
            if (!Live() || m_Current != current)
            {
                return;
            }

            if (!state.Loop && state.Next != null && m_Time / state.EffectiveLength >= 1f)
            {
                int next = FindState(StringToHash(state.Next));
                if (next >= 0)
                {
                    Switch(next, 0f);
                    return;
                }
            }
            if (!entered)
            {
                AnimatorStateInfo info = Info(current);
                foreach (StateMachineBehaviour b in state.Behaviours)
                {
                    if (!Live() || m_Current != current)
                    {
                        return;
                    }
                    if (b != null)
                    {
                        b.OnStateUpdate(this, info, 0);
                    }
                }
            }
        }

        private bool Live()
        {
            return !m_Destroyed && isActiveAndEnabled;
        }

        private bool TakeTransition()
        {
            foreach (Transition t in m_Transitions)
            {
                Parameter p = FindParameter(t.Parameter);
                if (p == null)
                {
                    continue;
                }
                int target = FindState(StringToHash(t.ToState));
                if (target < 0 || target == m_Current)
                {
                    continue;
                }
                if (p.Type == AnimatorControllerParameterType.Trigger)
                {
                    if (!p.BoolValue)
                    {
                        continue;
                    }
                    p.BoolValue = false;
                }
                else if (p.Type != AnimatorControllerParameterType.Bool || p.BoolValue != t.OnTrue)
                {
                    continue;
                }
                Switch(target, 0f);
                return true;
            }
            return false;
        }

        private void Switch(int target, float time)
        {
            if (m_Current >= 0)
            {
                int leaving = m_Current;
                AnimatorStateInfo info = Info(leaving);
                foreach (StateMachineBehaviour b in m_States[leaving].Behaviours)
                {
                    if (b != null)
                    {
                        b.OnStateExit(this, info, 0);
                    }
                }
            }
            Enter(target, time);
        }

        private void Enter(int target, float time)
        {
            m_Current = target;
            m_Time = time;
            m_FromStart = true;
            AnimatorStateInfo info = Info(target);
            foreach (StateMachineBehaviour b in m_States[target].Behaviours)
            {
                if (m_Current != target)
                {
                    return;
                }
                if (b != null)
                {
                    b.OnStateEnter(this, info, 0);
                }
            }
        }

        // Sends the events whose time lies in (from, to] (and at `from` itself on the frame the state was entered).
        private void FireEvents(State state, float from, float to)
        {
            bool fromStart = m_FromStart;
            m_FromStart = false;
            if (state.Events.Count == 0 || to < from)
            {
                return;
            }
            int firstLoop = state.Loop ? (int)Math.Floor(from) : 0;
            int lastLoop = state.Loop ? (int)Math.Floor(to) : 0;
            List<StateEvent> events = new List<StateEvent>(state.Events);
            for (int loop = firstLoop; loop <= lastLoop; loop++)
            {
                foreach (StateEvent e in events)
                {
                    float at = loop + e.NormalizedTime;
                    bool passed = (at > from || (fromStart && at >= from)) && at <= to;
                    if (!passed)
                    {
                        continue;
                    }
                    gameObject.SendMessage(e.Function, e.Argument, SendMessageOptions.RequireReceiver);
                    if (!Live())
                    {
                        return;
                    }
                }
            }
        }

        // Switching the Animator (or its object) off resets it, as in Unity: parameters back to their defaults,
        // and the default state is entered again at the next update.
        internal override void SendOnDisable()
        {
            base.SendOnDisable();
            Rebind();
        }

        private void Rebind()
        {
            foreach (Parameter p in m_Parameters)
            {
                p.Reset();
            }
            m_Current = -1;
            m_Time = 0f;
            m_Pending = -1;
            m_FromStart = false;
        }

        // A copy made by Instantiate gets its own controller data and its own StateMachineBehaviour instances,
        // and starts afresh like a new Animator.
        internal override void EngineAfterClone(Component original, Func<Object, Object> remap)
        {
            Animator source = (Animator)original;
            m_Parameters = new List<Parameter>();
            foreach (Parameter p in source.m_Parameters)
            {
                Parameter copy = new Parameter
                {
                    Name = p.Name,
                    Type = p.Type,
                    DefaultFloat = p.DefaultFloat,
                    DefaultInt = p.DefaultInt,
                    DefaultBool = p.DefaultBool
                };
                copy.Reset();
                m_Parameters.Add(copy);
            }
            m_States = new List<State>();
            foreach (State s in source.m_States)
            {
                StateMachineBehaviour[] behaviours = new StateMachineBehaviour[s.Behaviours.Length];
                for (int i = 0; i < behaviours.Length; i++)
                {
                    behaviours[i] = s.Behaviours[i] == null ? null : Object.Instantiate(s.Behaviours[i]);
                }
                m_States.Add(new State
                {
                    Name = s.Name,
                    Length = s.Length,
                    Loop = s.Loop,
                    Next = s.Next,
                    ShortNameHash = s.ShortNameHash,
                    FullPathHash = s.FullPathHash,
                    Behaviours = behaviours,
                    Events = new List<StateEvent>(s.Events)
                });
            }
            m_Transitions = new List<Transition>(source.m_Transitions);
            m_Speed = source.m_Speed;
            Rebind();
        }
    }
}
