// Stand-in for the CAD host geometry type DSCGEOMCOMLib.Vector3d.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("4d1c3a10-0009-4000-8000-000000000003"), System.Runtime.InteropServices.CoClass(typeof(Vector3dClass))]
    public interface Vector3d : IVector3d
    {
    }
}
