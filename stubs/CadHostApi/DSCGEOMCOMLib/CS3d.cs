// Stand-in for the CAD host geometry type DSCGEOMCOMLib.CS3d.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("4d1c3a10-0009-4000-8000-000000000004"), System.Runtime.InteropServices.CoClass(typeof(CS3dClass))]
    public interface CS3d : ICS3d
    {
        new Matrix3dClass Matrix3d { get; set; }
        void RotateCSAroundY(double angle);
        void TranslateCS(IVector3d offset);
        void ChangeCS2XY();
    }
}
