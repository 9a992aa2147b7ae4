// Stand-in for Standard Assets' CrossPlatformInputManager (not available here): axes and buttons that on-screen controls set (virtual inputs), falling back to UnityEngine.Input.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// A name that a control has set with SetAxis / SetButtonDown / SetButtonUp (a virtual input)
    /// is read from that control; any other name is read from UnityEngine.Input. A virtual button
    /// is "down" (or "up") during the frame after the one in which it was pressed (or released),
    /// as Unity's own buttons are.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        class VirtualButton
        {
            public bool pressed;
            public int pressedFrame = -5;
            public int releasedFrame = -5;
        }

        static readonly Dictionary<string, float> virtualAxes = new Dictionary<string, float>();

        static readonly Dictionary<string, VirtualButton> virtualButtons = new Dictionary<string, VirtualButton>();

        public static float GetAxis(string name)
        {
            float value;
            if (virtualAxes.TryGetValue(name, out value))
            {
                return value;
            }
            return Input.GetAxis(name);
        }

        public static float GetAxisRaw(string name)
        {
            float value;
            if (virtualAxes.TryGetValue(name, out value))
            {
                return value;
            }
            return Input.GetAxisRaw(name);
        }

        public static bool GetButton(string name)
        {
            VirtualButton button;
            if (virtualButtons.TryGetValue(name, out button))
            {
                return button.pressed;
            }
            return Input.GetButton(name);
        }

        public static bool GetButtonDown(string name)
        {
            VirtualButton button;
            if (virtualButtons.TryGetValue(name, out button))
            {
                return button.pressedFrame + 1 == Time.frameCount;
            }
            return Input.GetButtonDown(name);
        }

        public static bool GetButtonUp(string name)
        {
            VirtualButton button;
            if (virtualButtons.TryGetValue(name, out button))
            {
                return button.releasedFrame + 1 == Time.frameCount;
            }
            return Input.GetButtonUp(name);
        }

        /// <summary>Sets a virtual axis (which from now on hides the Input axis of that name).</summary>
        public static void SetAxis(string name, float value)
        {
            virtualAxes[name] = value;
        }

        /// <summary>Presses a virtual button (which from now on hides the Input button of that name).</summary>
        public static void SetButtonDown(string name)
        {
            VirtualButton button = GetOrAddButton(name);
            if (!button.pressed)
            {
                button.pressed = true;
                button.pressedFrame = Time.frameCount;
            }
        }

        public static void SetButtonUp(string name)
        {
            VirtualButton button = GetOrAddButton(name);
            if (button.pressed)
            {
                button.pressed = false;
                button.releasedFrame = Time.frameCount;
            }
        }

        /// <summary>Forgets the virtual axis, so the name reads from UnityEngine.Input again.</summary>
        public static void UnRegisterVirtualAxis(string name)
        {
            virtualAxes.Remove(name);
        }

        /// <summary>Forgets the virtual button, so the name reads from UnityEngine.Input again.</summary>
        public static void UnRegisterVirtualButton(string name)
        {
            virtualButtons.Remove(name);
        }

        static VirtualButton GetOrAddButton(string name)
        {
            VirtualButton button;
            if (!virtualButtons.TryGetValue(name, out button))
            {
                button = new VirtualButton();
                virtualButtons[name] = button;
            }
            return button;
        }
    }
}
