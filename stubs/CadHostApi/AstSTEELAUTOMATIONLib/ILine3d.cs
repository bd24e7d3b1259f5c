// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.ILine3d.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface ILine3d : ICurve3d
    {
        Point3dClass Origin { get; }
        Vector3dClass Direction { get; }
        void CreateFromVectorAndPoint(IPoint3d point, IVector3d direction);
        void CreateFromPoints(IPoint3d point1, IPoint3d point2);
        Point3dArrayClass IntersectCurve(ICurve3d other);
    }
}
