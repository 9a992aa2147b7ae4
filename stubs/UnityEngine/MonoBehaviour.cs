// Stand-in for UnityEngine.MonoBehaviour (no engine here): script messages by reflection, coroutines, Invoke timers, print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private ScriptInfo m_Info;

        // Start has been sent.
        internal bool m_Started;

        internal ScriptInfo Info
        {
            get
            {
                if (m_Info == null)
                {
                    m_Info = ScriptInfo.Get(GetType());
                }
                return m_Info;
            }
        }

        internal override void SendAwake()
        {
            ScriptInfo.Call(this, Info.Awake);
        }

        internal override void SendOnEnable()
        {
            ScriptInfo.Call(this, Info.OnEnable);
        }

        internal override void SendOnDisable()
        {
            ScriptInfo.Call(this, Info.OnDisable);
        }

        internal override void SendOnDestroy()
        {
            ScriptInfo.Call(this, Info.OnDestroy);
        }

        // Deactivating the GameObject stops the script's coroutines (disabling the script does not).
        internal override void OnDeactivated()
        {
            Coroutines.StopAll(this);
        }

        // ---- Coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutineInternal(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Info.FindCoroutine(methodName, value != null);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanStartCoroutine())
            {
                return null;
            }
            IEnumerator routine;
            try
            {
                object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
                routine = (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, this);
                return null;
            }
            return StartCoroutineInternal(routine, methodName);
        }

        private bool CanStartCoroutine()
        {
            if (m_Destroyed || m_IsAsset || (object)m_GameObject == null || !m_GameObject.m_ActiveInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return false;
            }
            return true;
        }

        private Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!CanStartCoroutine())
            {
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                Coroutines.Stop(this, c => c.m_Routine == routine);
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Coroutines.Stop(this, c => c == routine);
            }
        }

        // Only coroutines started by name stop this way (as in Unity).
        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f && repeatRate != 0f)
            {
                throw new UnityException("Invoke repeat rate has to be larger than 0.00001F)");
            }
            Invokes.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Invokes.Cancel(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }

        public bool IsInvoking()
        {
            return Invokes.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Invokes.IsInvoking(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
