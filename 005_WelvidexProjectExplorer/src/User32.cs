/*
 * Defines custom window message numbers above WM_USER and imports PostMessage to queue them to a
 * window handle.
 */
using System;
using System.Runtime.InteropServices; //for DllImportAttribute in User32 class

namespace Welvidex.ProjectExplorer
{
    public static class User32
    {
        //our custom messages
        public static uint WM_USER = 0x400;
        /// <summary>
        /// Set once when the type initializes, so 0x400 + 100 gives 0x464; assigning WM_USER later
        /// leaves this value unchanged.
        /// </summary>
        public static uint WM_ADD_REMOVE = WM_USER + 100;
        public static uint WM_MINIMIZE_CONTROL = WM_USER + 101;
        public static uint WM_MAXIMIZE_CONTROL = WM_USER + 102;
        public static uint WM_FOCUS_TO_ACAD = WM_USER + 103;

        [DllImport("user32.dll", SetLastError = false)]
        public static extern int PostMessage(IntPtr hWnd, UInt32 Msg, int wParam, int lParam);
    }
}
