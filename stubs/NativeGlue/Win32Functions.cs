// Stands in for the Win32 functions the module's glue calls (user32.dll, kernel32.dll). Window handles
// are passed as the 32-bit values the glue stores. Declared only; a call off Windows fails plainly
// (DllNotFoundException).
using System.Runtime.InteropServices;

public static unsafe class Win32
{
    [DllImport("user32.dll")] public static extern int SendMessageW(HWND__* hWnd, uint msg, uint wParam, int lParam);
    [DllImport("user32.dll")] public static extern int GetClientRect(int hWnd, tagRECT* lpRect);
    [DllImport("user32.dll")] public static extern int GetWindowRect(int hWnd, tagRECT* lpRect);
    [DllImport("user32.dll")] public static extern int RedrawWindow(int hWnd, tagRECT* lprcUpdate, HRGN__* hrgnUpdate, uint flags);
    [DllImport("user32.dll")] public static extern int IsChild(int hWndParent, HWND__* hWnd);
    [DllImport("user32.dll")] public static extern HWND__* GetFocus();
    [DllImport("user32.dll")] public static extern HWND__* GetParent(int hWnd);
    [DllImport("user32.dll")] public static extern int SetRectEmpty(tagRECT* lprc);
    [DllImport("user32.dll")] public static extern int CopyRect(tagRECT* lprcDst, tagRECT* lprcSrc);
    [DllImport("kernel32.dll")] public static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection);
}
