// Stands in for the native half of the entity-properties module and the host's property data it reads:
// the property classes (ParamCoordinator and its typed subclasses), their element types, the dialog and
// docking-pane classes and the host's callback interface. Opaque: the glue reaches their fields through
// byte offsets in the 32-bit layout (ParamCoordinator: +4 parent, +8 unit type, +12 description wstring
// "Category:Name", +40 changed flag, +52 is-set flag, +56 the typed value).
public struct ParamCoordinator
{
    public enum UnitType { }
}

public struct BoolProperty { }
public struct IntProperty { }
public struct StringProperty { }
public struct ColorProperty { }
public struct Point2DProperty { }
public struct Point3DProperty { }
public struct Point2DListProperty { }
public struct Point2DWithWidthListProperty { }
public struct Point3DListProperty { }
public struct StringListProperty { }

/// <summary>Element types: EPColor 40 bytes (3 ints and a name wstring at +12), EPString one wstring,
/// Point2D/Point3D/Point2DWithWidth 2/3/4 wstrings (coordinates held as text).</summary>
public struct EPColor { }
public struct EPString { }
public struct Point2D { }
public struct Point3D { }
public struct Point2DWithWidth { }

/// <summary>The pane's dialog (CDialog with the grid wrapper at +128), the docking pane and the interface
/// the host drives the pane through; the grid's CWinFormsControl&lt;PropertyGrid&gt;, the gcroot of a
/// CurShowPropData and the gcroot of the grid's CWinFormsEventsHelper.</summary>
public struct PropertyDialog { }
public struct CEntPropDockingDialogBar { }
public struct IEntPropDialogInterface { }
public struct WinFormsPropertyGridControl { }
public struct GcRootCurShowPropData { }
public struct GcRootEventsHelper { }

public unsafe struct CEntPropDialogInterface
{
    public CMDIFrameWndEx* m_mainFrame;
    public ParamCoordinator* m_data;
    public IPropInteractionInterface* m_callingInterface;
}
