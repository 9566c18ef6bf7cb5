// Stand-in for UnityEngine's Input: the pointer and keys as the player program (stubs/Player) or a
// test sets them between frames. A press or release set before a frame shows as
// GetMouseButtonDown/GetMouseButtonUp (or GetKeyDown) during that next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private const int Buttons = 3;

        private static readonly bool[] held = new bool[Buttons];
        private static readonly int[] downFrame = new int[Buttons];
        private static readonly int[] upFrame = new int[Buttons];
        private static readonly Dictionary<KeyCode, int> keyDownFrame = new Dictionary<KeyCode, int>();

        /// <summary>The pointer in screen pixels (0,0 bottom left); settable by the player program.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < Buttons && held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < Buttons && downFrame[button] == Time.frameCount && downFrame[button] > 0;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < Buttons && upFrame[button] == Time.frameCount && upFrame[button] > 0;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return keyDownFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        /// <summary>Presses (true) or releases (false) a mouse button, seen from the next frame on.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (button < 0 || button >= Buttons || held[button] == pressed)
            {
                return;
            }
            held[button] = pressed;
            if (pressed)
            {
                downFrame[button] = Time.frameCount + 1;
            }
            else
            {
                upFrame[button] = Time.frameCount + 1;
            }
        }

        /// <summary>Presses a key: GetKeyDown reports it during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keyDownFrame[key] = Time.frameCount + 1;
        }

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
            for (int i = 0; i < Buttons; i++)
            {
                held[i] = false;
                downFrame[i] = 0;
                upFrame[i] = 0;
            }
            keyDownFrame.Clear();
        }
    }
}
