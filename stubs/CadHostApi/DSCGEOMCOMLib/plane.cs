// Stands in for the host geometry library's plane (a point and a unit normal).
using System;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class plane
    {
        internal Point3d Point { get; } = new Point3d();
        internal Vector3d Normal { get; } = new Vector3d();

        public plane()
        {
            Normal.Create(0, 0, 1);
        }

        public void CreateFromPointAndNormal(IPoint3d PointOnPlane, IVector3d NormalVector)
        {
            Point.setFrom(PointOnPlane);
            Normal.setFrom(NormalVector);
            Normal.Normalize();
        }

        internal double SignedDistance(IPoint3d P)
        {
            return (P.x - Point.x) * Normal.x + (P.y - Point.y) * Normal.y + (P.z - Point.z) * Normal.z;
        }

        public bool PointIsOnPlaneTol(IPoint3d P, double Tolerance)
        {
            return Math.Abs(SignedDistance(P)) <= Tolerance;
        }
    }
}
