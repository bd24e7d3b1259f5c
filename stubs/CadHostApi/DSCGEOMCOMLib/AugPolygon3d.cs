// Stand-in for the CAD host geometry type DSCGEOMCOMLib.AugPolygon3d.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("4d1c3a10-0009-4000-8000-000000000005"), System.Runtime.InteropServices.CoClass(typeof(AugPolygon3dClass))]
    public interface AugPolygon3d : IAugPolygon3d
    {
        new DSCGEOMCOMLib.ePolyValidity Validity { get; }
        new void GetMomentsOfInertia(out double ixx, out double iyy, out double ixy, out Point3d center);
        AugPolygonsArrayClass Subtract(IAugPolygon3d other, int flags);
    }
}
