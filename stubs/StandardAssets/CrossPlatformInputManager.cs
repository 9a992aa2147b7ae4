// Stand-in for Standard Assets' CrossPlatformInputManager (not available here): axes and buttons read from UnityEngine.Input (no on-screen control sets virtual ones).
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            return Input.GetAxis(name);
        }

        public static bool GetButton(string name)
        {
            return Input.GetButton(name);
        }
    }
}
