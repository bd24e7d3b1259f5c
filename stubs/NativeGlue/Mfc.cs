// Stands in for the MFC 9.0 (Feature Pack) classes the module's glue uses: window, dialog and docking-pane
// classes, geometry helpers and the Windows Forms hosting classes. Opaque: the glue reaches their fields
// through byte offsets (32-bit layout).
public struct CObject { }
public struct CWnd { }
public struct CDialog { }
public struct CBasePane { }
public struct CPane { }
public struct CDockablePane { }
public struct CMFCAutoHideBar { }
public struct CMDIFrameWndEx { }
public struct CDockSite { }
public struct CPaneFrameWnd { }
public struct CPaneDivider { }
public struct CRect { }
public struct CPoint { }
public struct CSize { }
public struct CRuntimeClass { }
public struct CDataExchange { }
public struct CMenu { }
public struct CRgn { }
public struct CGdiObject { }
public struct AFX_MSGMAP { }
public struct COleControlSite { }
public struct COleControlSiteOrWnd { }
public struct CWinFormsControlSite { }
public struct CControlCreationInfoEx { }

/// <summary>MFC's CControlCreationInfo (the kind of handle it carries is its first int).</summary>
public struct CControlCreationInfo
{
    public enum HandleKind { NullHandle = 0, ControlHandle = 1, ReflectionType = 2, ClassName = 3 }
}
