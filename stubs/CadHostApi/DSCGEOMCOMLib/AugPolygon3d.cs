// Stand-in for the CAD host geometry type DSCGEOMCOMLib.AugPolygon3d.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public interface AugPolygon3d : IAugPolygon3d
    {
        new DSCGEOMCOMLib.ePolyValidity Validity { get; }
        new void GetMomentsOfInertia(out double ixx, out double iyy, out double ixy, out Point3d center);
        AugPolygonsArrayClass Subtract(IAugPolygon3d other, int flags);
    }
}
