// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IVector3d.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IVector3d
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }
        double Length { get; }
        Vector3dClass Create(double x, double y, double z);
        Vector3dClass setFrom(IVector3d other);
        Vector3dClass setFromPoint(IPoint3d point);
        Vector3dClass Multiply(double factor);
        Vector3dClass Normalize();
        Vector3dClass Add(IVector3d other);
        Vector3dClass CrossProduct(IVector3d other);
        double DotProduct(IVector3d other);
        double GetAngle(IVector3d other);
        double GetAngleWithReference(IVector3d other, IVector3d reference);
        Vector3dClass Project(IPlane plane);
        Vector3dClass ProjectByDir(IPlane plane, IVector3d direction);
        Vector3dClass RotateBy(IVector3d axis, double angle);
        Vector3dClass TransformBy(IMatrix3d matrix);
        bool IsParallelWith(IVector3d other);
        bool IsParallelTo(IVector3d other, double tolerance);
        bool IsCodirectionalWith(IVector3d other);
        bool IsCodirectionalWithTol(IVector3d other, double tolerance);
        bool IsPerpendicularTo(IVector3d other);
        bool IsPerpendicularToTol(IVector3d other, double tolerance);
    }
}
