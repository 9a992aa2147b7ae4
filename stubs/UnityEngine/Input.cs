// Stand-in for UnityEngine.Input (no engine here): axes, buttons, keys and mouse buttons are what the host set through EngineHost; GetXDown/Up hold for the first frame after a change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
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

            public void Set(TKey key, bool down)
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

            public void BeginFrame()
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

            public void Clear()
            {
                m_Held.Clear();
                m_PendingDown.Clear();
                m_PendingUp.Clear();
                m_Down.Clear();
                m_Up.Clear();
            }

            public bool Held(TKey key)
            {
                return m_Held.Contains(key);
            }

            public bool Down(TKey key)
            {
                return m_Down.Contains(key);
            }

            public bool Up(TKey key)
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

        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            // No smoothing here, so the raw value is the value the host set.
            return GetAxis(axisName);
        }

        public static bool GetButton(string buttonName)
        {
            return s_Buttons.Held(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return s_Buttons.Down(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return s_Buttons.Up(buttonName);
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Keys.Held(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Down(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Keys.Up(key);
        }

        public static bool GetMouseButton(int button)
        {
            return s_Mouse.Held(button);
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
