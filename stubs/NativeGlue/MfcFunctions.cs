// Stands in for the MFC 9.0 functions the module's glue calls (mfc90u.dll): module and exception
// helpers, CWnd / CDockablePane members the pane calls on its base classes, and the Windows Forms
// control hosting (CWinFormsControl::CreateManagedControl, COleControlSite, CControlCreationInfo).
// Declared only; a call off Windows fails plainly (DllNotFoundException).
using System;
using System.Runtime.InteropServices;

public static unsafe class Mfc
{
    const string Lib = "mfc90u.dll";

    /// <summary>A global of the docking framework (shared caption height); not available here.</summary>
    public static int* ne;

    [DllImport(Lib)] public static extern int AfxIsModuleDll();
    [DllImport(Lib)] public static extern HINSTANCE__* AfxGetInstanceHandleHelper();
    [DllImport(Lib)] public static extern void AfxThrowInvalidArgException();
    [DllImport(Lib)] public static extern void AfxThrowNotSupportedException();
    [DllImport(Lib)] public static extern AFX_MSGMAP* GetThisMessageMap();
    /// <summary>CDialog::GetThisMessageMap.</summary>
    [DllImport(Lib)] public static extern AFX_MSGMAP* CDialogGetThisMessageMap();

    [DllImport(Lib)] public static extern int BaseSetDocking(CDockablePane* pane, int bDirection);
    [DllImport(Lib)] public static extern void BaseShowDockingWnd(CDockablePane* pane, int bShow, int bDelay, int bActivate);
    [DllImport(Lib)] public static extern CMFCAutoHideBar* BaseSlideOutDockingWnd(CDockablePane* pane, int bMode, uint dwAlignment, CMFCAutoHideBar* pCurrAutoHideBar, int bUseTimer);

    /// <summary>CWnd::DoDataExchange.</summary>
    [DllImport(Lib)] public static extern void CWndDoDataExchange(CWnd* self, CDataExchange* pDX);
    /// <summary>CWnd::IsChild.</summary>
    [DllImport(Lib)] public static extern int CWndIsChild(CWnd* self, CWnd* pWnd);
    /// <summary>CWnd::GetFocus.</summary>
    [DllImport(Lib)] public static extern CWnd* CWndGetFocus();
    /// <summary>CWnd::MoveWindow(x, y, width, height, repaint).</summary>
    [DllImport(Lib)] public static extern void CWndMoveWindow(CWnd* self, int x, int y, int nWidth, int nHeight, int bRepaint);
    /// <summary>CWnd::GetSafeHwnd.</summary>
    [DllImport(Lib)] public static extern HWND__* CWndGetSafeHwnd(CWnd* self);
    /// <summary>CWnd::FromHandle.</summary>
    [DllImport(Lib)] public static extern CWnd* CWndFromHandle(HWND__* hWnd);
    /// <summary>COleControlSiteOrWnd destructor.</summary>
    [DllImport(Lib)] public static extern void COleControlSiteOrWndDtor(COleControlSiteOrWnd* self);
    /// <summary>CWnd::GetControlSite.</summary>
    [DllImport(Lib)] public static extern COleControlSite* CWndGetControlSite(CWnd* self);
    /// <summary>CWinFormsControl's runtime class.</summary>
    [DllImport(Lib)] public static extern CRuntimeClass* CWinFormsControlClass();
    /// <summary>CControlCreationInfo constructor.</summary>
    [DllImport(Lib)] public static extern CControlCreationInfo* CControlCreationInfoCtor(CControlCreationInfo* self);
    /// <summary>CWnd destructor.</summary>
    [DllImport(Lib)] public static extern void CWndDtor(CWnd* self);
    /// <summary>CWinFormsControl::CreateManagedControl(type, style, rect, parent, id).</summary>
    [DllImport(Lib)] public static extern int CreateManagedControl(WinFormsPropertyGridControl* self, Type controlType, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, int nID);
    /// <summary>CWinFormsControl::CreateManagedControl(style, placeholder id, parent) as DDX_ManagedControl calls it.</summary>
    [DllImport(Lib)] public static extern int CreateManagedControlAtPlaceholder(WinFormsPropertyGridControl* self, uint dwStyle, int nPlaceholderID, int pParentWnd);
}
