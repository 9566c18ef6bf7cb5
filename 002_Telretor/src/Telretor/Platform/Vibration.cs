/*
 * Platform layer behind Telretor.Vibration: Vibrate takes a style and Available reports whether
 * vibration can be used, returning false here.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace Telretor.Platform
{
    public static class Vibration
    {
        public static void Vibrate(Telretor.Vibration.Style style)
        {
        }

        public static bool Available()
        {
            return false;
        }

        [DllImport("__Internal")]
        private static extern void Vibration_Vibrate(int style);

        [DllImport("__Internal")]
        private static extern bool Vibration_Available();
    }
}
