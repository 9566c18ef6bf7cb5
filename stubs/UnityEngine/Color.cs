// Stand-in for UnityEngine's Color, Color32 and ColorUtility: RGBA colours as floats (0..1) or
// bytes, and the parsing of HTML colour strings.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1f;
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }

        public static Color black
        {
            get { return new Color(0f, 0f, 0f, 1f); }
        }

        public static Color clear
        {
            get { return new Color(0f, 0f, 0f, 0f); }
        }

        public static Color red
        {
            get { return new Color(1f, 0f, 0f, 1f); }
        }

        public static Color green
        {
            get { return new Color(0f, 1f, 0f, 1f); }
        }

        public static Color blue
        {
            get { return new Color(0f, 0f, 1f, 1f); }
        }

        public static Color yellow
        {
            get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); }
        }

        public static Color gray
        {
            get { return new Color(0.5f, 0.5f, 0.5f, 1f); }
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        /// <summary>True when the two colours differ by less than about 1e-5.</summary>
        public static bool operator ==(Color lhs, Color rhs)
        {
            float dr = lhs.r - rhs.r;
            float dg = lhs.g - rhs.g;
            float db = lhs.b - rhs.b;
            float da = lhs.a - rhs.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color lhs, Color rhs)
        {
            return !(lhs == rhs);
        }

        public bool Equals(Color other)
        {
            return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        }

        public override bool Equals(object other)
        {
            return other is Color && Equals((Color)other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }

        private static byte ToByte(float f)
        {
            return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class ColorUtility
    {
        private static readonly Dictionary<string, uint> names = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
        {
            { "red", 0xff0000 },
            { "cyan", 0x00ffff },
            { "blue", 0x0000ff },
            { "darkblue", 0x0000a0 },
            { "lightblue", 0xadd8e6 },
            { "purple", 0x800080 },
            { "yellow", 0xffff00 },
            { "lime", 0x00ff00 },
            { "fuchsia", 0xff00ff },
            { "white", 0xffffff },
            { "silver", 0xc0c0c0 },
            { "grey", 0x808080 },
            { "black", 0x000000 },
            { "orange", 0xffa500 },
            { "brown", 0xa52a2a },
            { "maroon", 0x800000 },
            { "green", 0x008000 },
            { "olive", 0x808000 },
            { "navy", 0x000080 },
            { "teal", 0x008080 },
            { "aqua", 0x00ffff },
            { "magenta", 0xff00ff },
        };

        /// <summary>
        /// Reads "#RGB", "#RRGGBB", "#RRGGBBAA" or a basic colour name. On failure color is
        /// default (all zero) and the answer is false.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default(Color);
            if (string.IsNullOrEmpty(htmlString))
            {
                return false;
            }
            uint rgb;
            if (names.TryGetValue(htmlString, out rgb))
            {
                color = new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
                return true;
            }
            if (htmlString[0] != '#')
            {
                return false;
            }
            string hex = htmlString.Substring(1);
            uint value;
            if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            switch (hex.Length)
            {
                case 3:
                    color = new Color32(Nibble(value >> 8), Nibble(value >> 4), Nibble(value), 255);
                    return true;
                case 6:
                    color = new Color32((byte)(value >> 16), (byte)(value >> 8), (byte)value, 255);
                    return true;
                case 8:
                    color = new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>One hex digit doubled: 0xA becomes 0xAA.</summary>
        private static byte Nibble(uint value)
        {
            return (byte)((value & 0xf) * 17);
        }
    }
}
