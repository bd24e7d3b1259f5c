/*
 * Wraps a native window handle so WinForms APIs that expect an IWin32Window, such as dialog
 * owners, can use it.
 */
namespace Microsoft.VisualC.MFC
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// IWin32Window implementation intended for handle wrapping.
    /// </summary>
    public class CWin32Window : IWin32Window
    {
        private unsafe HWND__* m_hWnd;

        public unsafe CWin32Window(HWND__* hWnd)
        {
            this.m_hWnd = hWnd;
        }

        /// <summary>
        /// Returns the stored pointer as an IntPtr with no check, so a null handle gives
        /// IntPtr.Zero.
        /// </summary>
        public virtual unsafe System.IntPtr Handle
        {
            get
            {
                System.IntPtr b = (System.IntPtr)((void*)this.m_hWnd);
                return b;
            }
        }

    }
}
