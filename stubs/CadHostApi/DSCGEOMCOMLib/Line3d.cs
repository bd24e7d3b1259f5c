// Stands in for the host geometry library's line type (creatable; its coclass is Line3dClass).
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    [ComImport, Guid("4d1c3a10-0009-4000-8000-000000000008"), CoClass(typeof(Line3dClass))]
    public interface Line3d : ILine3d
    {
    }
}
