// Stand-in for UnityEngine.Debug (no engine here): log calls go to EngineHost.Log; warnings and errors are prefixed "Warning: " / "Error: ".
using System;

namespace UnityEngine
{
    public class Debug
    {
        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(string line)
        {
            Action<string> sink = EngineHost.Log;
            if (sink != null)
            {
                sink(line);
            }
        }

        public static void Log(object message)
        {
            Write(Text(message));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Write("Error: " + Text(message));
        }

        internal static void LogException(Exception exception)
        {
            Write("Error: " + exception);
        }

        /// <summary>
        /// The context argument is ignored in this stub, unlike Unity, which ties the logged
        /// exception to that object.
        /// </summary>
        internal static void LogException(Exception exception, Object context)
        {
            Write("Error: " + exception);
        }
    }
}
