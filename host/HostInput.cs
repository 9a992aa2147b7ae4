using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The input module's part: a tap reaches the scripts from inside a frame (as NGUI's UICamera
    /// and the EventSystem send it from their Update), one queued event a frame.
    /// </summary>
    public class HostInput : MonoBehaviour
    {
        private static readonly Queue<Action> pending = new Queue<Action>();

        /// <summary>Sends the event during the next frame and runs that frame.</summary>
        public static void Send(Action send)
        {
            if (FindObjectOfType<HostInput>() == null)
            {
                GameObject go = new GameObject("HostInput");
                DontDestroyOnLoad(go);
                go.AddComponent<HostInput>();
            }
            pending.Enqueue(send);
            EngineHost.Step();
        }

        private void Update()
        {
            if (pending.Count > 0)
            {
                pending.Dequeue()();
            }
        }
    }
}
