// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IPoint3d.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IPoint3d
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }
        Point3dClass Create(double x, double y, double z);
        Point3dClass setFrom(IPoint3d other);
        double DistanceTo(IPoint3d other);
        Point3dClass orthoProject(IPlane plane);
        Point3dClass Project(IPlane plane, IVector3d direction);
        Vector3dClass Subtract(IPoint3d other);
        Point3dClass Add(IVector3d vector);
        Point3dClass TransformBy(IMatrix3d matrix);
    }
}
