// Stands in for the host geometry library's arc type (creatable; its coclass is Arc3dClass).
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    [ComImport, Guid("4d1c3a10-0009-4000-8000-00000000000a"), CoClass(typeof(Arc3dClass))]
    public interface Arc3d : IArc3d
    {
        void CreateFromPoints(IPoint3d start, IPoint3d mid, IPoint3d end);
    }
}
