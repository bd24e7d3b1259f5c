// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IAugPolygon3d.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IAugPolygon3d
    {
        Point3dArrayClass Vertices { get; }
        VertexInfoArrayClass VertexInfos { get; }
        ExtentsClass Extents { get; }
        double Area { get; }
        double Perimeter { get; }
        ePolyValidity Validity { get; }
        void AppendVertex(IPoint3d point);
        void AppendNewVertex(IPoint3d point, IVertexInfo info, bool last);
        void Reinitialize(bool keepNormal);
        void Clear();
        void setFrom(IAugPolygon3d other);
        void TransformBy(IMatrix3d matrix);
        void orthoProject(IPlane plane);
        void Project(IPlane plane, IVector3d direction);
        Vector3dClass Normal();
        Point3dClass GetGravityCenter(ref double area);
        void GetMomentsOfInertia(ref double ixx, ref double iyy, ref double ixy, ref IPoint3d center);
        Point3dArrayClass IntersectWithCurve(ICurve3d curve);
        bool IsPointInside(IPoint3d point, bool onBorderIsInside, double tolerance);
        AugPolygonsArrayClass SeparateByPolyline(IAugPolyline3d polyline, int flags);
    }
}
