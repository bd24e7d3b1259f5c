// Stands in for the C++/CLI support library (msclr): msclr::auto_gcroot<CurShowPropData^>, a native struct
// whose first int is a GCHandle.
namespace msclr
{
    public struct AutoGcRootCurShowPropData { }
}
