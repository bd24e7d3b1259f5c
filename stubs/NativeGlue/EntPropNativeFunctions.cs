// Stands in for the functions of the module's own native half that the glue calls: the destructors of
// the property and element classes. That code is native C++ in the same mixed-mode DLL and is not among
// the sources. Declared only; a call here fails plainly (DllNotFoundException).
using System.Runtime.InteropServices;

public static unsafe class EntPropNativeCode
{
    const string Lib = "EntPropNative.dll";

    [DllImport(Lib)] public static extern void ParamCoordinatorDtor(ParamCoordinator* self);
    /// <summary>Point2D destructor.</summary>
    [DllImport(Lib)] public static extern void Point2DDtor(Point2D* self);
    /// <summary>Point3D destructor.</summary>
    [DllImport(Lib)] public static extern void Point3DDtor(Point3D* self);
    /// <summary>Point2DWithWidth destructor.</summary>
    [DllImport(Lib)] public static extern void Point2DWithWidthDtor(Point2DWithWidth* self);
}
