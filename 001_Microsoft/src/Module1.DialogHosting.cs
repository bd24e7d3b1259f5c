/*
 * Static helpers that work on native MFC structures to host a WinForms PropertyGrid inside a
 * dialog. Managed objects are rooted through GCHandles kept as 32-bit ints at fixed offsets: 4 in
 * creation info, 240 in a control site, and the first int of a GcRoot. A slot must be allocated
 * before it is retargeted or read, and freed once. The grid member sits at offset 128 of the
 * dialog, and its control site at offset 80, which is how MoveGrid, GridHasFocus and
 * DoDataExchange reach it.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualC.MFC;
#pragma warning disable 809, 169, 114
#pragma warning disable 437

internal partial class Module1
{
    /// <summary>
    /// Plain field accessors on the dialog interface with no validation. The pointers are stored as
    /// given.
    /// </summary>
    internal static unsafe void SetMainFrame(CEntPropDialogInterface* self, CMDIFrameWndEx* aMainFrame)
    {
        self->m_mainFrame = aMainFrame;
    }

    internal static unsafe ParamCoordinator* GetData(CEntPropDialogInterface* self)
    {
        ParamCoordinator* result = self->m_data;
        return result;
    }

    internal static unsafe void SetData(CEntPropDialogInterface* self, ParamCoordinator* aData)
    {
        self->m_data = aData;
    }

    internal static unsafe IPropInteractionInterface* GetCallingInterface(CEntPropDialogInterface* self)
    {
        IPropInteractionInterface* result = self->m_callingInterface;
        return result;
    }

    internal static unsafe void SetCallingInterface(CEntPropDialogInterface* self, IPropInteractionInterface* aInterface)
    {
        self->m_callingInterface = aInterface;
    }

    /// <summary>
    /// Always returns 0 after deleting the critical section.
    /// </summary>
    internal static unsafe int CriticalSectionTerm(ATL.CComCriticalSection* self)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)self);
        int result = 0;
        return result;
    }

    internal static unsafe ATL.CAtlReleaseManagedClassFactories* ReleaseManagedClassFactoriesCtor(ATL.CAtlReleaseManagedClassFactories* self)
    {
        return self;
    }

    /// <summary>
    /// Points the GCHandle kept at byte offset 4 to target and writes the handle kind into the first
    /// int. The handle must already exist, so CreationInfoExCtor has to run first.
    /// </summary>
    internal static unsafe void CreationInfoExSetTarget(CControlCreationInfoEx* self, Object target, CControlCreationInfo.HandleKind hk)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(((System.IntPtr*)((byte*)self + 4))));
        handle.Target = target;
        *(int*)self = (int)hk;
    }

    internal static unsafe Control GetControl(CWinFormsControlSite* self)
    {
        Control control = null;
        // The control comes from the events helper rooted at offset 240 of the site.
        control = EventsHelperOperatorArrow((GcRootEventsHelper*)((byte*)self + 240)).Control;
        bool valid;
        // The result is valid only when both the helper and its control exist. Otherwise
        // AfxThrowInvalidArgException is raised, so callers never get null back.
        if (GetEventsHelper((GcRootEventsHelper*)((byte*)self + 240)) == null || control == null)
        {
            valid = false;
        }
        else
        {
            valid = true;
        }
        Control result;
        var check = valid;
        if (!check)
        {
            AfxThrowInvalidArgException();
        }
        result = control;
        return result;
    }

    /// <summary>
    /// Allocates the handle with a null target so later calls to CreationInfoExSetTarget only
    /// retarget it. Each call must be paired with exactly one CreationInfoExDtor.
    /// </summary>
    internal static unsafe CControlCreationInfoEx* CreationInfoExCtor(CControlCreationInfoEx* self)
    {
        // The base part is built first, then the new handle's value is written into the slot at
        // offset 4.
        CControlCreationInfoCtor((CControlCreationInfo*)self);
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(((System.IntPtr*)((byte*)self + 4))) = (System.IntPtr)handle;
        return self;
    }

    /// <summary>
    /// Frees the handle from CreationInfoExCtor and zeroes the slot, so no freed handle value stays
    /// stored there.
    /// </summary>
    internal static unsafe void CreationInfoExDtor(CControlCreationInfoEx* self)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(((System.IntPtr*)((byte*)self + 4))));
        handle.Free();
        *(int*)((byte*)self + 4) = 0;
    }

    internal static unsafe CRuntimeClass* WinFormsControlRuntimeClass()
    {
        CRuntimeClass* result = CWinFormsControlClass();
        return result;
    }

    internal static unsafe void WinFormsControlDtor(WinFormsPropertyGridControl* self)
    {
        CWndDtor((CWnd*)self);
    }

    /// <summary>
    /// The base exchange runs first. Then control ID 6001 is bound to the grid member at offset
    /// 128.
    /// </summary>
    internal static unsafe void DoDataExchange(PropertyDialog* self, CDataExchange* pDX)
    {
        CWndDoDataExchange((CWnd*)self, pDX);
        DdxManagedControl(pDX, 6001, (WinFormsPropertyGridControl*)((byte*)self + 128));
    }

    /// <summary>
    /// Location is set before the client size. ClientSize covers the inner area, so the outer
    /// bounds can be larger by the border.
    /// </summary>
    internal static unsafe void MoveGrid(PropertyDialog* self, int x, int y, int cx, int cy)
    {
        System.Drawing.Point location = new System.Drawing.Point(x, y);
        GridOperatorArrow((WinFormsPropertyGridControl*)((byte*)self + 128)).Location = location;
        System.Drawing.Size size = new System.Drawing.Size(cx, cy);
        GridOperatorArrow((WinFormsPropertyGridControl*)((byte*)self + 128)).ClientSize = size;
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(PropertyDialog* self)
    {
        AFX_MSGMAP* result = CDialogGetThisMessageMap();
        return result;
    }

    /// <summary>
    /// True when CWndGetFocus's window is the grid itself, judged by HWND. Also true when
    /// CWndIsChild returns non-zero and that window's parent is the grid. A null window gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GridHasFocus(PropertyDialog* self)
    {
        bool result;
        CWnd* focus = CWndGetFocus();
        if (focus == null)
        {
            result = false;
        }
        else
        {
            HWND__* focusHwnd = CWndGetSafeHwnd(focus);
            HWND__* gridHwnd = CWndGetSafeHwnd((CWnd*)((byte*)self + 128));
            if (focusHwnd == gridHwnd)
            {
                result = true;
            }
            else
            {
                result = false;
                // IsChild accepts any descendant, but only a window whose direct parent is the
                // grid counts. A focused window two levels below the grid gives false.
                if (CWndIsChild((CWnd*)((byte*)self + 128), focus) != 0)
                {
                    CWnd* parent = GetParentWindow(focus);
                    if (parent != null && CWndGetSafeHwnd(parent) == gridHwnd)
                    {
                        result = true;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The first int of the GcRoot is read as a GCHandle value. Converting a zero slot to a
    /// GCHandle throws, so a live handle must be stored.
    /// </summary>
    internal static unsafe CWinFormsEventsHelper GetEventsHelper(GcRootEventsHelper* self)
    {
        CWinFormsEventsHelper result;
        System.IntPtr handlePtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        result = (CWinFormsEventsHelper)handle.Target;
        return result;
    }

    /// <summary>
    /// Same lookup as GetEventsHelper: it reads the handle in the first int and casts its target.
    /// </summary>
    internal static unsafe CWinFormsEventsHelper EventsHelperOperatorArrow(GcRootEventsHelper* self)
    {
        CWinFormsEventsHelper result;
        System.IntPtr handlePtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        result = (CWinFormsEventsHelper)handle.Target;
        return result;
    }

    /// <summary>
    /// Allocates a fresh handle for _ptr. It must not be called again on a slot that already holds
    /// a live handle.
    /// </summary>
    internal static unsafe msclr.AutoGcRootCurShowPropData* AutoGcRootCtor(msclr.AutoGcRootCurShowPropData* self, CurShowPropData _ptr)
    {
        AllocateHandle((GcRootCurShowPropData*)self, _ptr);
        return self;
    }

    /// <summary>
    /// Assignment delegates to Attach, which delegates to Reset, so the old target is disposed when
    /// it changes.
    /// </summary>
    internal static unsafe msclr.AutoGcRootCurShowPropData* AutoGcRootAssign(msclr.AutoGcRootCurShowPropData* self, CurShowPropData _right)
    {
        msclr.AutoGcRootCurShowPropData* result = AutoGcRootAttach(self, _right);
        return result;
    }

    internal static unsafe CurShowPropData AutoGcRootGet(msclr.AutoGcRootCurShowPropData* self)
    {
        CurShowPropData result = GetTarget((GcRootCurShowPropData*)self);
        return result;
    }

    /// <summary>
    /// Holding A and resetting to B disposes A (if it is IDisposable) and retargets the existing
    /// handle to B. Resetting to B again does nothing, so an object is never disposed while it is
    /// still held.
    /// </summary>
    internal static unsafe void AutoGcRootReset(msclr.AutoGcRootCurShowPropData* self, CurShowPropData _new_ptr)
    {
        if ((object)GetTarget((GcRootCurShowPropData*)self) != (object)_new_ptr)
        {
            if (AutoGcRootIsValid(self))
            {
                IDisposable disposable = (object)GetTarget((GcRootCurShowPropData*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetTarget((GcRootCurShowPropData*)self, _new_ptr);
        }
    }

    internal static unsafe msclr.AutoGcRootCurShowPropData* AutoGcRootAttach(msclr.AutoGcRootCurShowPropData* self, CurShowPropData _right)
    {
        AutoGcRootReset(self, _right);
        msclr.AutoGcRootCurShowPropData* result = self;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AutoGcRootIsValid(msclr.AutoGcRootCurShowPropData* self)
    {
        // Valid means the handle's target is non-null, not that a handle has been allocated.
        bool result = GetTarget((GcRootCurShowPropData*)self) != null;
        return result;
    }

    /// <summary>
    /// Allocates the GCHandle that FreeHandle frees and that SetTarget and GetTarget rely on.
    /// </summary>
    internal static unsafe GcRootCurShowPropData* AllocateHandle(GcRootCurShowPropData* self, CurShowPropData t)
    {
        // The slot is 32 bits wide, so the handle value is written as an int.
        System.IntPtr handlePtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(t);
        *(int*)self = (int)handlePtr;
        GcRootCurShowPropData* result = self;
        return result;
    }

    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(GcRootCurShowPropData* self)
    {
        // The handle is freed and then the slot is zeroed, so GetTarget or SetTarget on it
        // afterwards throws instead of reaching a freed handle.
        System.IntPtr handlePtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Changes only Target, so the slot must already hold a live handle from AllocateHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe GcRootCurShowPropData* SetTarget(GcRootCurShowPropData* self, CurShowPropData t)
    {
        GcRootCurShowPropData* result;
        System.IntPtr handlePtr = new System.IntPtr(*((int*)self));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        handle.Target = (object)t;
        result = self;
        return result;
    }

    /// <summary>
    /// The cast throws InvalidCastException if the handle targets an object that is not a
    /// CurShowPropData.
    /// </summary>
    internal static unsafe CurShowPropData GetTarget(GcRootCurShowPropData* self)
    {
        CurShowPropData result;
        System.IntPtr handlePtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        result = (CurShowPropData)handle.Target;
        return result;
    }

    internal static unsafe System.Windows.Forms.PropertyGrid GridOperatorArrow(WinFormsPropertyGridControl* self)
    {
        System.Windows.Forms.PropertyGrid result = GetGrid(self);
        return result;
    }

    /// <summary>
    /// Throws NotSupportedException only when all three checks fail: the int at offset 32 is zero,
    /// CWndGetControlSite gives null, and CreateManagedControl returns 0.
    /// </summary>
    internal static unsafe void DdxManagedControl(CDataExchange* pDX, int nIDC, WinFormsPropertyGridControl* control)
    {
        // Short-circuit order matters: CreateManagedControl runs only when the offset-32 check and
        // the control site check both find nothing, so an existing control is not created again.
        if (*(int*)((byte*)control + 32) == 0 && CWndGetControlSite((CWnd*)control) == null && CreateManagedControl(control, 0, nIDC,
        *(int*)((byte*)pDX + 4)) == 0)
        {
            AfxThrowNotSupportedException();
        }
    }

    /// <summary>
    /// Returns null when no control site is stored at offset 80. Otherwise GetControl runs, and it
    /// throws rather than return null.
    /// </summary>
    internal static unsafe System.Windows.Forms.PropertyGrid GetGrid(WinFormsPropertyGridControl* self)
    {
        System.Windows.Forms.PropertyGrid grid = null;
        // Offset 80 is the control site slot that GetControlSite also reads.
        CWinFormsControlSite* site = *(((CWinFormsControlSite**)((byte*)self + 80)));
        grid = null;
        if (site != null)
        {
            grid = (System.Windows.Forms.PropertyGrid)GetControl(site);
        }
        System.Windows.Forms.PropertyGrid result = grid;
        return result;
    }

    /// <summary>
    /// COleControlSiteOrWndDtor always runs. Memory is released only when bit 0 of flags is set,
    /// e.g. flags = 1 deletes and flags = 0 does not.
    /// </summary>
    internal static unsafe void* DeletingDestructor(COleControlSiteOrWnd* self, uint flags)
    {
        COleControlSiteOrWndDtor(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        void* result = (void*)self;
        return result;
    }

    internal static unsafe HWND__* GetGridHwnd(WinFormsPropertyGridControl* self)
    {
        // Reading Control.Handle creates the grid's window handle if it does not exist yet.
        HWND__* result = (HWND__*)(void*)GetGrid(self).Handle;
        return result;
    }

    internal static unsafe int CreateManagedControl(WinFormsPropertyGridControl* self, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, int nID)
    {
        // Forwards with typeof(PropertyGrid), so the control created here is always a
        // PropertyGrid.
        int result = CreateManagedControl(self, typeof(System.Windows.Forms.PropertyGrid), dwStyle, rect, pParentWnd,
        nID);
        return result;
    }

    internal static unsafe CPoint* RectTopLeft(CRect* self)
    {
        // Works because a Win32 RECT starts with left and top, which have the same layout as a
        // point.
        CPoint* result = (CPoint*)self;
        return result;
    }

    internal static unsafe CRect* ConstructRect(CRect* self, tagRECT* srcRect)
    {
        // Copies the source rect into self and returns self.
        CopyRect((tagRECT*)self, srcRect);
        CRect* result = (CRect*)self;
        return (CRect*)result;
    }

    internal static unsafe COleControlSite* GetControlSite(CWnd* self)
    {
        COleControlSite* result = *(((COleControlSite**)((byte*)self + 80)));
        return result;
    }

    internal static unsafe CWnd* GetParentWindow(CWnd* self)
    {
        // The int at offset 32 is passed to GetParent, and the parent handle is mapped back to a
        // CWnd through CWndFromHandle.
        CWnd* result = CWndFromHandle(GetParent(*(int*)((byte*)self + 32)));
        return result;
    }
}
