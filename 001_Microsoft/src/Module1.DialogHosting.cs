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
    /// Stores the main frame pointer as given; nothing here checks it for null.
    /// </summary>
    internal static unsafe void aea(CEntPropDialogInterface* b, CMDIFrameWndEx* aMainFrame)
    {
        b->m_mainFrame = aMainFrame;
    }

    internal static unsafe ParamCoordinator* aeb(CEntPropDialogInterface* b)
    {
        ParamCoordinator* e = b->m_data;
        return e;
    }

    internal static unsafe void aec(CEntPropDialogInterface* b, ParamCoordinator* aData)
    {
        b->m_data = aData;
    }

    internal static unsafe IPropInteractionInterface* aed(CEntPropDialogInterface* b)
    {
        IPropInteractionInterface* e = b->m_callingInterface;
        return e;
    }

    internal static unsafe void aee(CEntPropDialogInterface* b, IPropInteractionInterface* aInterface)
    {
        b->m_callingInterface = aInterface;
    }

    /// <summary>
    /// Deletes the critical section and always returns 0, whatever the outcome.
    /// </summary>
    internal static unsafe int aeg(ATL.CComCriticalSection* b)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)b);
        int e = 0;
        return e;
    }

    internal static unsafe ATL.CAtlReleaseManagedClassFactories* aei(ATL.CAtlReleaseManagedClassFactories* b)
    {
        return b;
    }

    /// <summary>
    /// Points the GCHandle kept at byte offset 4 to p and writes the handle kind into the first
    /// int. The handle must already exist, so aes has to run first.
    /// </summary>
    internal static unsafe void aeq(CControlCreationInfoEx* b, Object p, CControlCreationInfo.HandleKind hk)
    {
        System.Runtime.InteropServices.GCHandle e = (System.Runtime.InteropServices.GCHandle)(*(((System.IntPtr*)((byte*)b + 4))));
        e.Target = p;
        *(int*)b = (int)hk;
    }

    /// <summary>
    /// Returns the hosted Control, read through the GCHandle held at byte offset 240. Throws
    /// through AfxThrowInvalidArgException when the helper or its Control is null, so a non-null
    /// result is guaranteed.
    /// </summary>
    internal static unsafe Control aer(CWinFormsControlSite* b)
    {
        Control e = null;
        e = afj((bk*)((byte*)b + 240)).Control;
        bool l;
        if (afi((bk*)((byte*)b + 240)) == null || e == null)
        {
            l = false;
        }
        else
        {
            l = true;
        }
        Control o;
        var p = l;
        if (!p)
        {
            AfxThrowInvalidArgException();
        }
        o = e;
        return o;
    }

    /// <summary>
    /// Allocates the handle with a null target so later calls to aeq only retarget it. Each call
    /// must be paired with exactly one aet.
    /// </summary>
    internal static unsafe CControlCreationInfoEx* aes(CControlCreationInfoEx* b)
    {
        aqu((CControlCreationInfo*)b);
        System.Runtime.InteropServices.GCHandle e = System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(((System.IntPtr*)((byte*)b + 4))) = (System.IntPtr)e;
        return b;
    }

    /// <summary>
    /// Frees the handle from aes and zeroes the slot, so no freed handle value stays stored there.
    /// </summary>
    internal static unsafe void aet(CControlCreationInfoEx* b)
    {
        System.Runtime.InteropServices.GCHandle e = (System.Runtime.InteropServices.GCHandle)(*(((System.IntPtr*)((byte*)b + 4))));
        e.Free();
        *(int*)((byte*)b + 4) = 0;
    }

    internal static unsafe CRuntimeClass* aeu()
    {
        CRuntimeClass* b = aqt();
        return b;
    }

    internal static unsafe void aez(ed* b)
    {
        aqv((CWnd*)b);
    }

    /// <summary>
    /// The base exchange runs first, then control ID 6001 is bound to the grid wrapper at offset
    /// 128.
    /// </summary>
    internal static unsafe void afb(PropertyDialog* b, CDataExchange* pDX)
    {
        acn((CWnd*)b, pDX);
        afx(pDX, 6001, (ed*)((byte*)b + 128));
    }

    /// <summary>
    /// The size is applied as ClientSize, so cx and cy exclude the grid's border.
    /// </summary>
    internal static unsafe void afc(PropertyDialog* b, int x, int y, int cx, int cy)
    {
        System.Drawing.Point l = new System.Drawing.Point(x, y);
        afw((ed*)((byte*)b + 128)).Location = l;
        System.Drawing.Size e = new System.Drawing.Size(cx, cy);
        afw((ed*)((byte*)b + 128)).ClientSize = e;
    }

    internal static unsafe AFX_MSGMAP* afd(PropertyDialog* b)
    {
        AFX_MSGMAP* e = afe();
        return e;
    }

    /// <summary>
    /// True when acp's window is the grid itself, judged by HWND. Also true when aco returns
    /// non-zero and that window's parent is the grid. A null window gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool aff(PropertyDialog* b)
    {
        bool e;
        CWnd* l = acp();
        if (l == null)
        {
            e = false;
        }
        else
        {
            HWND__* r = ade(l);
            HWND__* p = ade((CWnd*)((byte*)b + 128));
            if (r == p)
            {
                e = true;
            }
            else
            {
                e = false;
                if (aco((CWnd*)((byte*)b + 128), l) != 0)
                {
                    CWnd* o = agg(l);
                    if (o != null && ade(o) == p)
                    {
                        e = true;
                    }
                }
            }
        }
        return e;
    }

    /// <summary>
    /// The handle is kept as a 32-bit int, so this layout holds only in a 32-bit process.
    /// </summary>
    internal static unsafe CWinFormsEventsHelper afi(bk* b)
    {
        CWinFormsEventsHelper e;
        System.IntPtr l = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle o = (System.Runtime.InteropServices.GCHandle)l;
        e = (CWinFormsEventsHelper)o.Target;
        return e;
    }

    internal static unsafe CWinFormsEventsHelper afj(bk* b)
    {
        CWinFormsEventsHelper e;
        System.IntPtr l = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle o = (System.Runtime.InteropServices.GCHandle)l;
        e = (CWinFormsEventsHelper)o.Target;
        return e;
    }

    internal static unsafe msclr.ee* afk(msclr.ee* b, CurShowPropData _ptr)
    {
        afr((ef*)b, _ptr);
        return b;
    }

    internal static unsafe msclr.ee* afl(msclr.ee* b, CurShowPropData _right)
    {
        msclr.ee* e = afp(b, _right);
        return e;
    }

    internal static unsafe CurShowPropData afm(msclr.ee* b)
    {
        CurShowPropData e = afu((ef*)b);
        return e;
    }

    /// <summary>
    /// Passing the same reference does nothing, so the current object is never disposed while still
    /// in use. Otherwise an IDisposable old target is disposed first, and then the existing handle
    /// is retargeted without a new allocation.
    /// </summary>
    internal static unsafe void afn(msclr.ee* b, CurShowPropData _new_ptr)
    {
        if ((object)afu((ef*)b) != (object)_new_ptr)
        {
            if (afq(b))
            {
                IDisposable e = (object)afu((ef*)b) as IDisposable;
                if (e != null)
                {
                    e.Dispose();
                }
            }
            aft((ef*)b, _new_ptr);
        }
    }

    internal static unsafe msclr.ee* afp(msclr.ee* b, CurShowPropData _right)
    {
        afn(b, _right);
        msclr.ee* e = b;
        return e;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool afq(msclr.ee* b)
    {
        bool e = afu((ef*)b) != null;
        return e;
    }

    /// <summary>
    /// Allocates the GCHandle that afs frees and that aft and afu rely on.
    /// </summary>
    internal static unsafe ef* afr(ef* b, CurShowPropData t)
    {
        System.IntPtr e = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(t);
        *(int*)b = (int)e;
        ef* l = b;
        return l;
    }

    [DebuggerStepThrough]
    internal static unsafe void afs(ef* b)
    {
        System.IntPtr e = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle l = (System.Runtime.InteropServices.GCHandle)e;
        l.Free();
        *(int*)b = 0;
    }

    /// <summary>
    /// Changes only Target, so the slot must already hold a live handle from afr.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ef* aft(ef* b, CurShowPropData t)
    {
        ef* e;
        System.IntPtr l = new System.IntPtr(*((int*)b));
        System.Runtime.InteropServices.GCHandle o = (System.Runtime.InteropServices.GCHandle)l;
        o.Target = (object)t;
        e = b;
        return e;
    }

    /// <summary>
    /// A target that is not a CurShowPropData throws InvalidCastException, while a null target
    /// gives null.
    /// </summary>
    internal static unsafe CurShowPropData afu(ef* b)
    {
        CurShowPropData e;
        System.IntPtr l = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle o = (System.Runtime.InteropServices.GCHandle)l;
        e = (CurShowPropData)o.Target;
        return e;
    }

    internal static unsafe System.Windows.Forms.PropertyGrid afw(ed* b)
    {
        System.Windows.Forms.PropertyGrid e = afz(b);
        return e;
    }

    /// <summary>
    /// Throws NotSupportedException only when all three checks fail: the int at offset 32 is zero,
    /// aqo gives null, and aga returns 0.
    /// </summary>
    internal static unsafe void afx(CDataExchange* pDX, int nIDC, ed* control)
    {
        if (*(int*)((byte*)control + 32) == 0 && aqo((CWnd*)control) == null && aga(control, 0, nIDC,
        *(int*)((byte*)pDX + 4)) == 0)
        {
            AfxThrowNotSupportedException();
        }
    }

    /// <summary>
    /// Returns null when no control site is stored at offset 80. Otherwise aer runs, and it throws
    /// rather than return null.
    /// </summary>
    internal static unsafe System.Windows.Forms.PropertyGrid afz(ed* b)
    {
        System.Windows.Forms.PropertyGrid e = null;
        CWinFormsControlSite* l = *(((CWinFormsControlSite**)((byte*)b + 80)));
        e = null;
        if (l != null)
        {
            e = (System.Windows.Forms.PropertyGrid)aer(l);
        }
        System.Windows.Forms.PropertyGrid o = e;
        return o;
    }

    /// <summary>
    /// aqh always runs. Memory is released only when bit 0 of e is set, e.g. e = 1 deletes and e =
    /// 0 does not.
    /// </summary>
    internal static unsafe void* agb(COleControlSiteOrWnd* b, uint e)
    {
        aqh(b);
        if ((e & 1) != 0)
        {
            delete((void*)b);
        }
        void* l = (void*)b;
        return l;
    }

    internal static unsafe HWND__* agc(ed* b)
    {
        HWND__* e = (HWND__*)(void*)afz(b).Handle;
        return e;
    }

    internal static unsafe int aga(ed* b, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, int nID)
    {
        int e = aga(b, typeof(System.Windows.Forms.PropertyGrid), dwStyle, rect, pParentWnd,
        nID);
        return e;
    }

    /// <summary>
    /// A RECT begins with left and top, so this pointer addresses the top-left corner.
    /// </summary>
    internal static unsafe CPoint* age(CRect* b)
    {
        CPoint* e = (CPoint*)b;
        return e;
    }

    internal static unsafe CRect* adg(CRect* b, tagRECT* srcRect)
    {
        CopyRect((tagRECT*)b, srcRect);
        CRect* o = (CRect*)b;
        return (CRect*)o;
    }

    internal static unsafe COleControlSite* agf(CWnd* b)
    {
        COleControlSite* e = *(((COleControlSite**)((byte*)b + 80)));
        return e;
    }

    /// <summary>
    /// Returns the CWnd for the parent of the window handle stored at offset 32.
    /// </summary>
    internal static unsafe CWnd* agg(CWnd* b)
    {
        CWnd* e = anx(GetParent(*(int*)((byte*)b + 32)));
        return e;
    }
}
