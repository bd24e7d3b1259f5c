// Stands in for the Win32 handle and structure types the module's glue uses (windows.h).
public struct HWND__ { }
public struct HICON__ { }
public struct HINSTANCE__ { }
public struct HRGN__ { }
public struct tagRECT { }
public struct _RTL_CRITICAL_SECTION { }
