// Stand-in for UnityEngine's Input: the pointer as the player program (stubs/Player) or a test sets
// it between frames. There is no keyboard, so no key is ever down.
namespace UnityEngine
{
    public static class Input
    {
        /// <summary>The pointer in screen pixels (0,0 bottom left); settable by the player program.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }
}
