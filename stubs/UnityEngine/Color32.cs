// Stand-in for UnityEngine's Color32 (no engine here): an RGBA colour of bytes (0..255), convertible to and from Color.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Color32
    {
        private byte r;
        private byte g;
        private byte b;
        private byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        // Each channel is clamped to [0, 1] and scaled to 0..255, rounded to the nearest.
        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        public override string ToString()
        {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }

        private static byte ToByte(float channel)
        {
            return (byte)Math.Round(Mathf.Clamp01(channel) * 255f);
        }
    }
}
