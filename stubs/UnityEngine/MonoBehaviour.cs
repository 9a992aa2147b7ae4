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
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_Destroyed || m_IsAsset || (object)m_GameObject == null || !m_GameObject.m_ActiveInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Coroutines.Stop(this, c => c == routine);
            }
        }

        // Only coroutines started by name stop this way (as in Unity), and none is started by name here.
        public void StopCoroutine(string methodName)
        {
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
