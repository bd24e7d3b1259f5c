using System;

/// <summary>
/// Native functions that Module1 calls under a name it also uses for one of its own overloads (its
/// placement new/delete, CreateManagedControl, its ParamCoordinator GetParent), so they must be members
/// of Module1 to be found. They hand on to the declarations in stubs/NativeGlue.
/// </summary>
internal partial class Module1
{
    /// <summary>operator delete(void*).</summary>
    internal static unsafe void delete(void* pointer) => Crt.OperatorDelete(pointer);

    /// <summary>operator new(size_t).</summary>
    internal static unsafe void* @new(uint size) => Crt.OperatorNew(size);

    /// <summary>CWinFormsControl&lt;PropertyGrid&gt;::CreateManagedControl(type, style, rect, parent, id).</summary>
    internal static unsafe int CreateManagedControl(WinFormsPropertyGridControl* self, Type controlType, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, int nID)
        => Mfc.CreateManagedControl(self, controlType, dwStyle, rect, pParentWnd, nID);

    /// <summary>CWinFormsControl&lt;PropertyGrid&gt;::CreateManagedControl(style, placeholder id, parent).</summary>
    internal static unsafe int CreateManagedControl(WinFormsPropertyGridControl* self, uint dwStyle, int nPlaceholderID, int pParentWnd)
        => Mfc.CreateManagedControlAtPlaceholder(self, dwStyle, nPlaceholderID, pParentWnd);

    /// <summary>Win32 GetParent on the 32-bit window handle the glue stores.</summary>
    internal static unsafe HWND__* GetParent(int hWnd) => Win32.GetParent(hWnd);
}
