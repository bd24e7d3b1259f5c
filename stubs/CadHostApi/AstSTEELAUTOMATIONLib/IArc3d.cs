// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IArc3d.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IArc3d : ICurve3d
    {
        Point3dClass Center { get; }
        Vector3dClass Normal { get; }
        double Radius { get; }
        void CreateFromPointAndNormal(IPoint3d center, IVector3d normal, double radius);
        Point3dArrayClass IntersectCurve(ICurve3d other);
    }
}
