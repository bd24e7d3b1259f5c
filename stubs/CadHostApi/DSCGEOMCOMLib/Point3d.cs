// Stand-in for the CAD host geometry type DSCGEOMCOMLib.Point3d.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("4d1c3a10-0009-4000-8000-000000000002"), System.Runtime.InteropServices.CoClass(typeof(Point3dClass))]
    public interface Point3d : IPoint3d
    {
    }
}
