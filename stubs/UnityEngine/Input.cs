// Stand-in for UnityEngine.Input (no engine here): axes, buttons, keys and mouse buttons are what the host set through EngineHost; GetXDown/Up hold for the first frame after a change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Y = 121
    }

    public class Input
    {
        // Held state plus the changes since the last frame; Step turns the changes into this frame's Down/Up sets.
        internal sealed class Channel<TKey>
        {
            private readonly HashSet<TKey> m_Held = new HashSet<TKey>();
            private HashSet<TKey> m_PendingDown = new HashSet<TKey>();
            private HashSet<TKey> m_PendingUp = new HashSet<TKey>();
            private HashSet<TKey> m_Down = new HashSet<TKey>();
            private HashSet<TKey> m_Up = new HashSet<TKey>();

            internal void Set(TKey key, bool down)
            {
                if (down && m_Held.Add(key))
                {
                    m_PendingDown.Add(key);
                }
                else if (!down && m_Held.Remove(key))
                {
                    m_PendingUp.Add(key);
                }
            }

            internal void BeginFrame()
            {
                HashSet<TKey> down = m_Down;
                HashSet<TKey> up = m_Up;
                m_Down = m_PendingDown;
                m_Up = m_PendingUp;
                down.Clear();
                up.Clear();
                m_PendingDown = down;
                m_PendingUp = up;
            }

            internal void Clear()
            {
                m_Held.Clear();
                m_PendingDown.Clear();
                m_PendingUp.Clear();
                m_Down.Clear();
                m_Up.Clear();
            }

            internal bool Held(TKey key)
            {
                return m_Held.Contains(key);
            }

            internal bool Down(TKey key)
            {
                return m_Down.Contains(key);
            }

            internal bool Up(TKey key)
            {
                return m_Up.Contains(key);
            }
        }

        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static readonly Channel<string> s_Buttons = new Channel<string>();
        internal static readonly Channel<KeyCode> s_Keys = new Channel<KeyCode>();
        internal static readonly Channel<int> s_Mouse = new Channel<int>();

        internal static void BeginFrame()
        {
            s_Buttons.BeginFrame();
            s_Keys.BeginFrame();
            s_Mouse.BeginFrame();
        }

        internal static void Clear()
        {
            s_Axes.Clear();
            s_Buttons.Clear();
            s_Keys.Clear();
            s_Mouse.Clear();
        }

        /// <summary>
        /// An axis name that was never set gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis that is not set up in the Input Manager.
        /// </summary>
        internal static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>
        /// A button name that was never set gives false in this stub, unlike Unity, which throws an
        /// ArgumentException for a button that is not set up in the Input Manager.
        /// </summary>
        internal static bool GetButton(string buttonName)
        {
            return s_Buttons.Held(buttonName);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Keys.Up(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Mouse.Down(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return s_Mouse.Up(button);
        }
    }
}
