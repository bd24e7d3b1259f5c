// Stands in for the host geometry library's matrix type (creatable; its coclass is Matrix3dClass).
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    [ComImport, Guid("4d1c3a10-0009-4000-8000-000000000006"), CoClass(typeof(Matrix3dClass))]
    public interface Matrix3d : IMatrix3d
    {
        Matrix3dClass Inverse { get; }
    }
}
