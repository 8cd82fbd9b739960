using System;
using System.Runtime.InteropServices;

namespace ObriZa
{
    /// <summary>
    /// The broadcast with which a second start wakes the running POM: WM_DISPLAY is POM's own, WM_APP + 1.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Posting to this handle reaches every top-level window, so one post finds the running
        /// POM.
        /// </summary>
        public const int HWND_BROADCAST = 0xffff;
        public const int WM_DISPLAY = 0x8001;

        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);
    }
}
