// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IPlane.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IPlane
    {
        Point3dClass PointOnPlane { get; }
        Vector3dClass Normal { get; }
        void CreateFromPointAndNormal(IPoint3d point, IVector3d normal);
        double get_DistanceTo(IPoint3d point);
        void Translate(double distance);
        bool intersectWithLine(ILine3d line, ref IPoint3d point);
        bool intersectWithPlanes(IPlane plane1, IPlane plane2, out IPoint3d point);
        bool intersectWithArc(IArc3d arc, ref int count, ref IPoint3d point1, ref IPoint3d point2);
    }
}
